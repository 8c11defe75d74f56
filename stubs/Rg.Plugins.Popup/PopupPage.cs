// Stand-in for the Rg.Plugins.Popup package (not served here): the page type popups derive from.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the current page; PopupNavigation keeps it on the popup stack.
    /// </summary>
    public class PopupPage : ContentPage
    {
    }
}
