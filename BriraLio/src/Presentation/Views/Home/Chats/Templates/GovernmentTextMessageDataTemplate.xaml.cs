/*
 * Code-behind for a second ViewCell whose layout also lives entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home.Chats.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GovernmentTextMessageDataTemplate : ViewCell
    {
        public GovernmentTextMessageDataTemplate()
        {
            // Without this call, the cell's XAML content is never loaded.
            InitializeComponent();
        }
    }
}
