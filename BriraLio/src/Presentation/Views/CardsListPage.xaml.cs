/*
 * Shows a list of cards bound to CardsListViewModel and lets the user add, delete or switch the
 * active card, each confirmed through a dialog. The page passes itself to the view model as its
 * callback and then drives it: Init whenever the page appears, NewUserCanBeAdded before a
 * WelcomePage is pushed modally, and OnDeleteUser or OnLoginUser after the user confirms.
 * MessagingCenter messages tell other subscribers when the page disappears and after a switch
 * attempt. The first grid column is kept as wide as the page.
 */
using BriraLio.Domain.Models;
using BriraLio.Presentation.Views.Registration;
using Xamarin.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.ViewModels.Base;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardsListPage : ContentPage, CardsListViewModel.ICardsListCallback, IBaseCallback, IDialogable {
        private readonly CardsListViewModel viewModel;
        /// <summary>
        /// Guard flag that drops taps while an earlier tap's dialog or login is still awaited.
        /// </summary>
        bool userTapped = false;

        [Obsolete]
        public CardsListPage() {
            InitializeComponent();
            // The same view model instance is both the binding source and the field used by every
            // handler below.
            BindingContext = viewModel = new CardsListViewModel(this);
        }

        private void CardsList_ItemTapped(object sender, ItemTappedEventArgs e) {
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Init runs on every appearance, not just the first, so returning to the page reloads
            // its state.
            viewModel.Init();
        }

        protected override void OnDisappearing() {
            MessagingCenter.Send(this, App.MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE);
            base.OnDisappearing();
        }

        private async void AddUserImageButton_Clicked(object sender, EventArgs e) {
            await AddUser();
        }

        private async void DeleteUserImageButton_Clicked(object sender, EventArgs e) {

            ImageButton ib = (ImageButton)sender;
            CardsListItem item = (CardsListItem)ib.CommandParameter;

            // Deletion needs at least two active cards and a card that is not logged in; a null
            // list yields null, which fails the comparison, so nothing is deleted.
            if (viewModel.ActiveCardsList?.Count() > 1 && item.IsLogged == false) {
                await DeleteUser(item);
            }
        }

        private async void Item_TapGestureRecognizer_Tapped_1(object sender, EventArgs e) {
            // Re-entrant taps return here, and the finally block clears the flag even if the
            // dialog or login throws.
            if (userTapped) return;
            userTapped = true;
            try {

                if (sender is StackLayout stackLayout) {
                    CardsListItem item = (CardsListItem)stackLayout.BindingContext;

                    if (item.IsLogged == false) {
                        bool answer = await DisplayAlert("Pytanie", "Czy przełączyć kartę?", "Tak", "Nie");
                        if (answer) {
                            // The user-changed message is sent on the main thread once LoginUser
                            // completes, whether or not the switch succeeded.
                            await LoginUser(item).ContinueWith(async t => {
                                MessagingCenter.Send(this, App.MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE);
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                }
            }
            finally { userTapped = false; }
        }

        public async Task AddUser() {
            if (await viewModel.NewUserCanBeAdded()) {
                bool answer = await DisplayAlert("Pytanie", "Chcesz dodać kartę?", "Tak", "Nie");
                if (answer) {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new WelcomePage());
                }
            }
        }

        public async Task DeleteUser(CardsListItem item) {
            bool answer = await DisplayAlert("Pytanie", "Czy na pewno usunąć kartę z aplikacji?", "Tak", "Nie");
            if (answer) {
                await viewModel.OnDeleteUser(item);
            }
        }

        public async Task LoginUser(CardsListItem item) {
            if (item.IsLogged == false) {
                bool isLogged = await viewModel.OnLoginUser(item);

                // Navigation to Home happens only after a successful login and is skipped on UWP.
                if (isLogged && Xamarin.Forms.Device.RuntimePlatform != Device.UWP)
                {
                    await Shell.Current.GoToAsync("//Home");
                }
            }
        }

        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
            // Width is truncated to int, so 411.7 becomes 411; the column width is reassigned only
            // when that whole number changes.
            if (viewModel.ScreenWidthDPI != (int)width) {
                viewModel.ScreenWidthDPI = (int)width;
                grGridMain.ColumnDefinitions.First().Width = viewModel.ScreenWidthDPI;
            }
        }
    }
}
