/*
 * Shows a popup page for QR code text. The constructor creates the view model with this page as
 * its callback, binds it and passes in the text. The view model can show alerts back through the
 * page, and the close button removes the popup.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Home;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCodePopupPage : PopupPage, QRCodePopupPageViewModel.IQRCodePopupPageCallBack {
        readonly QRCodePopupPageViewModel viewModel;

        public QRCodePopupPage(string QRCodeText) {
            InitializeComponent();

            // The page passes itself so the view model can reach the dialog methods below; the
            // binding context is set before the text is assigned.
            BindingContext = viewModel = new QRCodePopupPageViewModel(this);
            viewModel.QRCodeText = QRCodeText;
        }

        #region QRCodePopupPageViewModel.IQRCodePopupPageCallBack

        public void CloseApp() {

        }

        /// <summary>
        /// Both explicit interface members forward to the page's own DisplayAlert overloads.
        /// </summary>
        Task IDialogable.DisplayAlert(string title, string message, string cancel) {
            return DisplayAlert(title, message, cancel);
        }

        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel) {
            return base.DisplayAlert(title, message, accept, cancel);
        }
        #endregion

        /// <summary>
        /// PopAsync removes whichever popup is topmost on the shared popup stack.
        /// </summary>
        async void OnCloseButton_Clicked(object sender, EventArgs e) {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
