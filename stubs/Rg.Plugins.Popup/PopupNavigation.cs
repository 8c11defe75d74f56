// Stand-in for the Rg.Plugins.Popup package (not served here): the popup stack, with no renderer.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Gives the one popup navigation of the app.
    /// </summary>
    public static class PopupNavigation
    {
        /// <summary>
        /// The popup stack shared by the whole app.
        /// </summary>
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    /// <summary>
    /// Keeps the popups in a list; the Host shows the last one.
    /// </summary>
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> popupStack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (popupStack)
                {
                    return popupStack.ToArray();
                }
            }
        }

        /// <summary>
        /// The page is parented to the application so that its alerts and resources work.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            lock (popupStack)
            {
                if (popupStack.Contains(page))
                {
                    throw new InvalidOperationException("The popup is already shown.");
                }
                popupStack.Add(page);
            }
            if (Application.Current != null)
            {
                page.Parent = Application.Current;
            }
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fails when no popup is shown.
        /// </summary>
        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (popupStack)
            {
                if (popupStack.Count == 0)
                {
                    return Task.FromException(new InvalidOperationException("No popup is shown."));
                }
                page = popupStack[popupStack.Count - 1];
                popupStack.RemoveAt(popupStack.Count - 1);
            }
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
