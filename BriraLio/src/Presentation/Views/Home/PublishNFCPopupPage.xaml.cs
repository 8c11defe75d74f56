/*
 * Popup that starts sending an NFC tag for the given card code as soon as it is built, and stops
 * sending when it is closed by any means.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Home;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublishNFCPopupPage : PopupPage, PublishNFCPopupPageViewModel.IPublishNFCPopupPageCallBack, IBaseCallback
    {
        private readonly PublishNFCPopupPageViewModel viewModel;

        public PublishNFCPopupPage(string cardCode)
        {
            InitializeComponent();

            // The page passes itself as the view model's callback, which is why it implements both
            // callback interfaces.
            BindingContext = viewModel = new PublishNFCPopupPageViewModel(this, cardCode);

            // Sending begins in the constructor, before the popup is shown.
            viewModel.StartPublishNFCTag();
        }

        private async void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            // Stopping here and again in OnDisappearing means a close-button exit calls
            // StopPublishNFCTag twice.
            viewModel.StopPublishNFCTag();

            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Sending also stops when the popup is closed by the back button or a tap beside it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.StopPublishNFCTag();
        }
    }
}
