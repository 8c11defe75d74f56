// Stand-in for the Plugin.InputKit package (not served here): a check box drawn as text, toggled by a tap.
using System;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// A row of a box label ("[x]" or "[ ]") and a text label; a tap anywhere on it toggles IsChecked.
    /// </summary>
    public class CheckBox : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).boxLabel.Text = BoxText((bool)newValue));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).textLabel.Text = (string)newValue);

        public static readonly BindableProperty TextFontSizeProperty =
            BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(CheckBox), 14.0,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).textLabel.FontSize = (double)newValue);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CheckBox), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).textLabel.TextColor = (Color)newValue);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).boxLabel.TextColor = (Color)newValue);

        public static readonly BindableProperty BoxBackgroundColorProperty =
            BindableProperty.Create(nameof(BoxBackgroundColor), typeof(Color), typeof(CheckBox), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).boxLabel.BackgroundColor = (Color)newValue);

        /// <summary>
        /// CornerRadius and Type have no change handler in this stub and nothing reads them, so
        /// they only keep their values and the box is always "[x]" or "[ ]" text. In InputKit they
        /// round the drawn box and choose how the check mark looks.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(CheckBox), 0f);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox), CheckType.Box);

        private readonly Label boxLabel = new Label { Text = BoxText(false), VerticalOptions = LayoutOptions.Center };

        private readonly Label textLabel = new Label { FontSize = 14.0, VerticalOptions = LayoutOptions.Center };

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(boxLabel);
            Children.Add(textLabel);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                IsChecked = !IsChecked;
                CheckChanged?.Invoke(this, EventArgs.Empty);
            };
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// The look of the box in the real control; here the box is always text.
        /// </summary>
        public enum CheckType
        {
            Box,
            Check,
            Cross,
            Star,
            Material
        }

        /// <summary>
        /// Raised after a tap has toggled IsChecked.
        /// </summary>
        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double TextFontSize
        {
            get => (double)GetValue(TextFontSizeProperty);
            set => SetValue(TextFontSizeProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color BoxBackgroundColor
        {
            get => (Color)GetValue(BoxBackgroundColorProperty);
            set => SetValue(BoxBackgroundColorProperty, value);
        }

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public CheckType Type
        {
            get => (CheckType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        private static string BoxText(bool isChecked)
        {
            return isChecked ? "[x]" : "[ ]";
        }
    }
}
