/*
 * Loads the logged-in user's bus ride recordings, sorts them by Number and exposes them to the
 * screen through an observable collection, and sends a ride registration for a chosen item. Init
 * passes Refresh to RunOnceOnNewThread together with an error handler that picks a Polish alert by
 * exception type and a final delegate that recomputes IsEmpty. OnSendBusRideRecording enforces a
 * minimum gap of App.RideRegisterDelay minutes between registrations and calls Refresh again after
 * a successful send.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels
{
    public sealed class BusRideRecordingViewModel : BaseViewModel<BusRideRecordingViewModel.IBusRideRecordingCallback>
    {
        /// <summary>
        /// Read once when the view model is created, so later changes to App.ScreenWidthDPI are not
        /// seen here.
        /// </summary>
        public int ScreenWidthDPI = App.ScreenWidthDPI;

        public interface IBusRideRecordingCallback : IBaseCallback, IDialogable
        {
            Task SendBusRideRecording(BusRideRecordingItem item);
        }

        /// <summary>
        /// Holds the sorted result of the latest load and is replaced on each Refresh;
        /// ActiveBusRideRecording is filled from it.
        /// </summary>
        private List<BusRideRecordingItem> BusRideRecordingList { get; set; }

        public ObservableCollection<BusRideRecordingItem> ActiveBusRideRecording { get; set; }

        /// <summary>
        /// Starts true and is recomputed only in Init's final delegate, so a Refresh after a send
        /// leaves it unchanged.
        /// </summary>
        public bool IsEmpty { get; set; }


        public BusRideRecordingViewModel(IBusRideRecordingCallback callbackListener) : base(callbackListener)
        {
            IsEmpty = true;
            ActiveBusRideRecording = new ObservableCollection<BusRideRecordingItem>();
            BusRideRecordingList = new List<BusRideRecordingItem>(0);
        }

        public async void Init()
        {
            await RunOnceOnNewThread(async () =>
            {
                await Refresh();
            }, async exception =>
            {
                // A missing connection shows an alert without being reported, while ApiException
                // and every other exception type are sent to Crashes.TrackError first.
                if (exception is HttpRequestException)
                {
                    await Callbacks.DisplayAlert(
                        "Błąd",
                        "Brak dostępu do Internetu. Prosimy uruchomić połączenie z Internetem i spróbować ponownie.",
                        "Zamknij");
                }
                else if (exception is ApiException)
                {
                    Crashes.TrackError(exception);
                    await Callbacks.DisplayAlert(
                        "Błąd",
                        "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.",
                        "Zamknij");
                }
                else
                {
                    Crashes.TrackError(exception);
                    await Callbacks.DisplayAlert(
                        "Błąd",
                        "Wystąpił błąd:\n" + exception.Message,
                        "Zamknij");
                }
            }, async delegate
            {
                // Raises change notifications for the collection and for IsEmpty, which is derived
                // from the collection's current contents.
                await Task.Run(() =>
                {
                    OnPropertyChanged("ActiveBusRideRecording");
                    IsEmpty = !ActiveBusRideRecording.Any();
                    OnPropertyChanged("IsEmpty");
                });
            }, null);
        }

        public async Task Refresh()
        {
            var useCaseFactory = new UseCaseFactory();
            User user = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
            if (user != null)
            {
                BusRideRecordingList.Clear();
                var list = await useCaseFactory.LoadBusRideRecordingUseCase(user, "").Use();
                BusRideRecordingList = list.OrderBy(line => line.Number).ToList();
                // The Clear is queued on the main thread before any of the Add calls below, and
                // the UI collection is only changed there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ActiveBusRideRecording.Clear();
                });
                // A last ride more than three days old is reset to null. For example, a
                // LastRideDate four days before now becomes null, so no recent ride is stored on
                // that item and the delay check in OnSendBusRideRecording lets it through. An item
                // whose date is already null stays null because the comparison is false.
                var minRideRegisterDate = DateTime.Now.AddDays(-3);
                foreach (var busRideRecordingItem in BusRideRecordingList)
                {
                    if (busRideRecordingItem.LastRideDate < minRideRegisterDate)
                    {
                        busRideRecordingItem.LastRideDate = null;
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ActiveBusRideRecording.Add(busRideRecordingItem);
                    });
                }
                OnPropertyChanged("ActiveBusRideRecording");
            }
        }

        /// <summary>
        /// A null item or a missing logged-in user ends the method silently, without an alert.
        /// </summary>
        public async Task OnSendBusRideRecording(BusRideRecordingItem item)
        {
            if (item != null)
            {
                var useCaseFactory = new UseCaseFactory();
                User user = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
                if (user != null)
                {
                    // A delay of zero or less disables the check. With a delay of 15 and a last
                    // ride at 10:00, a send at 10:10 compares 9:55 with 10:00 and is rejected; at
                    // 10:15, 10:00 >= 10:00 passes.
                    if (App.RideRegisterDelay <= 0 || item.LastRideDate == null ||
                        DateTime.Now.AddMinutes(-App.RideRegisterDelay) >= item.LastRideDate)
                    {
                        var sendResult = await useCaseFactory.SendBusRideRecordingUseCase(user, item).Use();
                        // Only a successful send reloads the list, which brings in the item's
                        // updated data; a failure keeps the current list and shows an alert.
                        if (sendResult)
                        {
                            await Refresh();
                        }
                        else
                        {
                            await Callbacks.DisplayAlert(
                                "Błąd",
                                "Przejazd linią '" + item.Name + "' nie został zarejestrowany!",
                                "Zamknij");
                        }
                    }
                    else
                    {
                        await Callbacks.DisplayAlert(
                            "Błąd",
                            "Przejazd linią '" + item.Name + "' nie został zarejestrowany!\n" +
                            $"Nie została zachowana przerwa w {App.RideRegisterDelay} minut między rejestracjami przejazdu.",
                            "Zamknij");
                    }
                }
            }
        }
    }
}
