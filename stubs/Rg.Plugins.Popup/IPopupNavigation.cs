// Stand-in for the Rg.Plugins.Popup package (not served here): the popup navigation contract.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// Shows popups over the current page, last pushed on top.
    /// </summary>
    public interface IPopupNavigation
    {
        /// <summary>
        /// The open popups, bottom first; the last one is shown.
        /// </summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>
        /// Puts the page on top of the stack and sends it its appearing.
        /// </summary>
        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>
        /// Takes the top page off the stack and sends it its disappearing.
        /// </summary>
        Task PopAsync(bool animate = true);
    }
}
