/*
 * Shows the given barcode text in a popup: the constructor creates a view model with this page as
 * its callback, binds it, then sets the text, and the close button dismisses the popup.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.ViewModels.Home;

namespace BriraLio.Presentation.Views.Home
{
    #pragma warning disable CS0108, CS0114
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodePopupPage : PopupPage, BarCodePopupPageViewModel.IBarCodePopupPageCallBack
    {
        private readonly BarCodePopupPageViewModel viewModel;

        public BarCodePopupPage(string BarCodeText)
        {
            InitializeComponent();

            // The page passes itself so the view model can call back through the callback
            // interface.
            this.BindingContext = viewModel = new BarCodePopupPageViewModel(this);
            viewModel.BarCodeText = BarCodeText;
        }

        public void CloseApp()
        {
           
        }

        private async void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost popup, with animation.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
