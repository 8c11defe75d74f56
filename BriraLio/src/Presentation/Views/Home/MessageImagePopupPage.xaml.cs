/*
 * Popup page that hands an image source to a view model, which becomes its binding context; the
 * close button dismisses the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.ViewModels.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageImagePopupPage : PopupPage, MessageImagePopupPageViewModel.IMessageImagePopupPageCallBack, IBaseCallback
    {
        private readonly MessageImagePopupPageViewModel viewModel;

        public MessageImagePopupPage(ImageSource messageImageSource)
        {
            InitializeComponent();
            // The page passes itself as the view model's callback, which it can be because it
            // implements the view model's callback interface.
            BindingContext = viewModel = 
                new MessageImagePopupPageViewModel(this, messageImageSource);
        }

        private async void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost popup with animation.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
