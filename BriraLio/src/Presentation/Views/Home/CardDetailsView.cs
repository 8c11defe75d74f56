using System.Diagnostics;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.ViewModels.Base;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home
{
    /// <summary>
    /// The "Moja karta" tab: the front of the logged user's card as the card image generator draws
    /// it.
    /// </summary>
    public class CardDetailsView : ContentView, CardDetailsViewModel.ICardDetailsCallbacks
    {
        private readonly CardDetailsViewModel viewModel;

        public CardDetailsView()
        {
            var cardImage = new Image { Aspect = Aspect.AspectFit };
            cardImage.SetBinding(Image.SourceProperty, nameof(CardDetailsViewModel.UserCardFrontImageSource));
            Content = cardImage;
            BindingContext = viewModel = new CardDetailsViewModel(this);
        }

        public void CloseApp()
        {
            // As on the logout popup, this only asks the main window to close.
            Process.GetCurrentProcess().CloseMainWindow();
        }

        Task IDialogable.DisplayAlert(string title, string message, string cancel) => Application.Current.MainPage.DisplayAlert(title, message, cancel);

        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel) => Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
    }
}
