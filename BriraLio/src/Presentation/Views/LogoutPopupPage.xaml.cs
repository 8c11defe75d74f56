/*
 * Shows a logout confirmation popup: close pops it off the popup stack, logout goes to its view
 * model, and the page acts as that view model's callback for closing the app and showing alerts.
 */
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LogoutPopupPage : Rg.Plugins.Popup.Pages.PopupPage, LogoutPopupViewModel.ILogoutPopupCallback, IBaseCallback, IDialogable
	{
		private readonly LogoutPopupViewModel viewModel;

        public LogoutPopupPage()
        {
            InitializeComponent();
            // The page passes itself to the view model, so the view model can call back into
            // CloseApp and the alerts.
            BindingContext = viewModel = new LogoutPopupViewModel(this);
        }

        private async void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private void Logout_Clicked(object sender, EventArgs e)
        {
            viewModel.Logout();
        }

        public void CloseApp()
        {
            // Asks the process's main window to close instead of killing the process.
            Process.GetCurrentProcess().CloseMainWindow();
        }

        /// <summary>
        /// Routes IDialogable calls to the page's own DisplayAlert overloads.
        /// </summary>
        Task IDialogable.DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, cancel);
        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel)
            => DisplayAlert(title, message, accept, cancel);
    }
}
