/*
 * A list cell whose layout and bindings are all declared in its paired XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home.Chats.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserTextMessageDataTemplate : ViewCell
    {
        public UserTextMessageDataTemplate()
        {
            // Builds the XAML-declared view tree; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
