/*
 * Code-behind for a ViewCell whose views are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home.Chats.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GovernmentImageMessageDataTemplate : ViewCell
    {
        public GovernmentImageMessageDataTemplate()
        {
            // Generated from the XAML, this call builds the cell's views.
            InitializeComponent();
        }
    }
}
