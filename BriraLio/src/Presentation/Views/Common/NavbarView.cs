using BriraLio.Configurations;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common
{
    /// <summary>
    /// The title shown in the Shell's navigation bar; the app's name when no title is given.
    /// </summary>
    public class NavbarView : ContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(NavbarView), BuildConfig.ACTIVITY_LABEL);

        public string TitleText
        {
            get => (string)GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public NavbarView()
        {
            var title = new Label { TextColor = Color.White, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            Content = title;
        }
    }
}
