/*
 * Compiled XAML resource dictionary whose constructor only loads the entries defined in its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResource : ResourceDictionary
    {
        public AppResource()
        {
            InitializeComponent();
        }

    }
}
