/*
 * Starts NFC reading as soon as the page is built and serves as the view model's callback. When a
 * card is read, the page replaces itself with the card registration page for that card number,
 * then stops reading.
 */
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Registration;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFCPage : ContentPage, NFCViewModel.INFCCallback, IBaseCallback
    {
        private readonly NFCViewModel viewModel;

        public NFCPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new NFCViewModel(this);
            viewModel.UseNFC();
        }

        public async void ShowCardRegistrationPage(string mifareNumber)
        {
            await Navigation.PushAsync(new CardRegistrationPage(mifareNumber));
            // Removing this page after the push means going back from card registration skips the
            // NFC page.
            Navigation.RemovePage(this);
            viewModel.DontUseNFC();
        }

        /// <summary>
        /// Reading stops when the page goes, also when the user goes back without a card read.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.DontUseNFC();
        }
    }
}
