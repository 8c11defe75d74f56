/*
 * Keeps the cards list page's collection of stored users' cards. Refresh loads every user, puts
 * the logged-in one first, generates each card's front image and fills the bound ActiveCardsList.
 * Init runs Refresh through RunOnceOnNewThread with an error handler that picks the message by
 * exception type, and a completion step that raises change notifications and recomputes IsEmpty.
 * OnDeleteUser and OnLoginUser act only on items that are not the logged-in user, and both call
 * Refresh afterwards. NewUserCanBeAdded caps the number of stored cards at 30.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Configurations;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.Views;
using Microsoft.AppCenter.Crashes;
using Refit;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels
{
    public sealed class CardsListViewModel : BaseViewModel<CardsListViewModel.ICardsListCallback>
    {
        /// <summary>
        /// Copied from App.ScreenWidthDPI once, when the view model is created; a later change to
        /// the App value is not seen here.
        /// </summary>
        public int ScreenWidthDPI = App.ScreenWidthDPI;

        /// <summary>
        /// Sorted copy of the loaded users, rebuilt by each Refresh; it is an empty list until the
        /// first Refresh.
        /// </summary>
        private List<User> UsersList { get; set; }
        public ObservableCollection<CardsListItem> ActiveCardsList { get; set; }
        /// <summary>
        /// Plain property raised by hand in Init's completion step; it starts true and is
        /// recomputed only there, after the collection has been filled.
        /// </summary>
        public bool IsEmpty { get; set; }

        public CardsListViewModel(ICardsListCallback callbackListener) : base(callbackListener)
        {
            IsEmpty = true;
            ActiveCardsList = new ObservableCollection<CardsListItem>();
            UsersList = new List<User>(0);
        }

        public async void Init()
        {
            await RunOnceOnNewThread(
            async () =>
            {
                await Refresh();
            },
            async (exception) =>
            {
                if (exception is HttpRequestException)  // HTTP error, most likely because the device has no Internet access.
                {
                    await this.Callbacks.DisplayAlert("Błąd", "Brak dostępu do Internetu. Prosimy uruchomić połączenie z Internetem i spróbować ponownie.", "Zamknij");
                }
                else if (exception is ApiException)     // API server error
                {
                    Crashes.TrackError(exception);

                    await this.Callbacks.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij");
                }
                else                                    // other
                {
                    Crashes.TrackError(exception);

                    await this.Callbacks.DisplayAlert("Błąd", "Wystąpił błąd:\n" + exception.Message, "Zamknij");
                }
            },
            async () =>
            {
                await Task.Run(() =>
                {
                    OnPropertyChanged(nameof(ActiveCardsList));

                    // IsEmpty property must be set at the end of the query params, because its value is calculated and it must be ready before it is requested!
                    IsEmpty = !ActiveCardsList.Any();
                    OnPropertyChanged(nameof(IsEmpty));
                });
            });
        }

        public async Task Refresh()
        {

            UseCaseFactory useCaseFactory = new UseCaseFactory();

            var list = await useCaseFactory.LoadUsersListUseCase().Use();

            // OrderBy on !IsLogged puts false before true, so the logged-in user comes first.
            // OrderBy is stable, so the other users keep the order the use case returned. Example:
            // A not logged, B logged, C not logged gives B, A, C.
            UsersList = (new List<User>(list)).OrderBy(u => !u.IsLogged).ToList();

            // The clear and every add run on the main thread in order and are awaited, so the clear
            // always runs before the new items appear and the list is complete when IsEmpty is
            // computed.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                this.ActiveCardsList.Clear();
            });

            foreach (var user in UsersList)
            {
                // Images are generated one user at a time, each awaited before the next, so items
                // are added in the sorted order.
                var cardFrontImage = await useCaseFactory.CardImageGeneratorUseCase(user, BuildConfig.CARD_FRONT_IMAGE_FILE_PATH).Use();

                // The gray cross marks the logged-in card, which OnDeleteUser and OnLoginUser both
                // ignore; every other card gets the red cross.
                var cardsListItem = new CardsListItem
                {
                    User = user,
                    UserCardFrontImageSource = (SKBitmapImageSource)cardFrontImage,
                    CrossButtonImagePath = (user.IsLogged == true) ? "round_cross_gray.png" : "round_cross_red.png",
                    IsLogged = user.IsLogged,
                    ValidToDate = user.Card.ValidToDate
                };

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    ActiveCardsList.Add(cardsListItem);
                });
            }

            OnPropertyChanged(nameof(ActiveCardsList));
        }

        public async Task OnDeleteUser(CardsListItem item)
        {
            // A null item or the logged-in user's item is ignored without error, so the current
            // user is never deleted here.
            if (item != null && item.IsLogged == false)
            {
                // ContinueWith with no options runs the Refresh continuation whatever state the
                // delete task ended in.
                await (new UseCaseFactory()).DeleteUserUseCase(item.User).Use().ContinueWith(async (Task<User> t) =>
                {
                    await this.Refresh();
                });
            }
        }

        public async Task<bool> OnLoginUser(CardsListItem item)
        {
            bool isLogged = false;

            if (item != null && item.IsLogged == false)
            {
                try
                {
                    // Unwrap makes the awaited task cover the Refresh inside the continuation, so
                    // isLogged becomes true only after the list has been reloaded. An exception
                    // thrown from that Refresh lands in the catch below and leaves the result
                    // false.
                    await (new UseCaseFactory()).LoginUserUseCase(null, item.User).Use().ContinueWith(async (Task<User> t) =>
                    {
                        await this.Refresh();

                        isLogged = true;
                    }).Unwrap();
                }
                catch (Exception)
                {
                    isLogged = false;
                }
            }

            return isLogged;
        }

        public async Task<bool> NewUserCanBeAdded()
        {
            UseCaseFactory useCaseFactory = new UseCaseFactory();

            int iUsersCount = await useCaseFactory.UsersCountUseCase().Use();
            // The literal 30 is also interpolated into the alert text, so both uses must change
            // together. With 29 stored cards a new one is allowed; with 30 it is refused after the
            // alert.
            if (iUsersCount >= 30)
            {
                await this.Callbacks.DisplayAlert("Info", $"Nie można dodać więcej niż {30} kart do aplikacji!", "Zamknij");
                return false;
            }

            return true;
        }

        public interface ICardsListCallback : IBaseCallback, IDialogable
        {
            Task AddUser();
            Task DeleteUser(CardsListItem item);
        }
    }
}
