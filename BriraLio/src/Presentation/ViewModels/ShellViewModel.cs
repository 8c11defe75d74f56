/*
 * Exposes the shell menu actions as commands. The cards list, usage history and account entries
 * are forwarded to the matching callbacks on the view, and logout opens LogoutPopupPage as a
 * popup. GetToken fetches a token through the refresh use case for the view.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels
{
    public class ShellViewModel : BaseViewModel<ShellViewModel.IShellCallback>
    {
        /// <summary>
        /// All four commands are created once in the constructor and have private setters, so
        /// bindings keep the same instances.
        /// </summary>
        public ICommand ShowCardsUsageHistoryPageCommand { get; private set; }
        public ICommand ShowCardsListPageCommand { get; private set; }
        public ICommand LogoutCommand { get; private set; }
        public ICommand MyAccountCommand { get; private set; }

        public ShellViewModel(IShellCallback callbackListener) : base(callbackListener)
        {
            ShowCardsUsageHistoryPageCommand = new Command(OnCardsUsageHistoryPageMenuItemClicked);
            ShowCardsListPageCommand = new Command(OnCardsListPageMenuItemClicked);
            LogoutCommand = new Command(OnLogoutMenuItemClicked);
            MyAccountCommand = new Command(OnMyAccountMenuItemClicked);
        }

        private void OnCardsUsageHistoryPageMenuItemClicked()
        {
            this.Callbacks.ShowCardsUsageHistoryPage();
        }

        private void OnCardsListPageMenuItemClicked()
        {
            this.Callbacks.ShowCardsListPage();
        }

        private void OnMyAccountMenuItemClicked()
        {
            this.Callbacks.ShowMyPageInWebView();
        }

        private async void OnLogoutMenuItemClicked()
        {
            // The second argument asks the popup navigation to animate the page in.
            await PopupNavigation.Instance.PushAsync(new LogoutPopupPage(), true);
        }

        public async Task<String> GetToken()
        {
            var activeToken = await (new UseCaseFactory()).TokenRefreshUseCase().Use();

            // Gives an empty string instead of null when either the token object or its Value is
            // null, so callers get a non-null string.
            return activeToken != null && activeToken.Value != null ? activeToken.Value : "";
        }

        public interface IShellCallback : IBaseCallback
        {
            void ShowCardsUsageHistoryPage();
            void ShowCardsListPage();
            void RemoveMyAccountFromMenu();
            void ShowMyPageInWebView();
        }
    }
}
