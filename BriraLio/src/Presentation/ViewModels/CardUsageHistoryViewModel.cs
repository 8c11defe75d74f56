using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Refit;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels
{
    public sealed partial class CardUsageHistoryViewModel : BaseViewModel<CardUsageHistoryViewModel.ICardUsageHistoryCallback>
    {
        /// <summary>
        /// Refresh replaces this collection with a new instance instead of filling it, so views
        /// must rebind on the property-changed event.
        /// </summary>
        public ObservableCollection<CardUsageHistory> CardHistoryUsages { get; set; }
        public bool IsHistoryEmpty { get; set; }

        public CardUsageHistoryViewModel(ICardUsageHistoryCallback callbackListener) : base(callbackListener)
        {
            IsHistoryEmpty = true;
            CardHistoryUsages = new ObservableCollection<CardUsageHistory>();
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
                    OnPropertyChanged(nameof(CardHistoryUsages));

                    // IsHistoryEmpty property must be set at the end of the query params, because its value is calculated and it must be ready before it is requested!
                    IsHistoryEmpty = !CardHistoryUsages.Any();
                    OnPropertyChanged(nameof(IsHistoryEmpty));
                });
            });
        }

        public async Task Refresh()
        {
            // The clear runs on the main thread and is awaited, so it is done before the
            // reassignment below and never clears the new collection.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                this.CardHistoryUsages.Clear();
            });

            // The new list is loaded on the background thread and swapped in whole, rather than
            // added item by item on the main thread.
            CardHistoryUsages = new ObservableCollection<CardUsageHistory>(await new UseCaseFactory().InitializeCardUsageHistoryUseCase().Use());

            OnPropertyChanged(nameof(CardHistoryUsages));
        }

        public interface ICardUsageHistoryCallback : IBaseCallback, IDialogable
        {
        }
    }
}
