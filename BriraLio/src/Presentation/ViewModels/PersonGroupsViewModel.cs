/*
 * Loads the person groups for one group type, lets the user toggle membership in the bound
 * ActivePersonGroups collection, and sends the result back when anything changed. The constructor
 * stores the type id and starts Init, which runs Refresh through RunOnceOnNewThread. On failure
 * Init shows an error chosen by exception type and then pops the page; on completion it raises
 * notifications and recomputes IsEmpty. SendPersonGroupsMemberImageButton calls the send use case
 * only if PersonGroupsChanged finds an item whose IsMember differs from its loaded value. It then
 * pops the page in its completion step.
 */
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Refit;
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
    public sealed partial class PersonGroupsViewModel : BaseViewModel<PersonGroupsViewModel.IPersonGroupsCallback>
    {
        /// <summary>
        /// Nullable group type id, set once in the constructor and passed unchanged to both the
        /// load and the send use cases.
        /// </summary>
        private int? personGroupTypeId;

        public int ScreenWidthDPI = App.ScreenWidthDPI;

        /// <summary>
        /// Last loaded items; Refresh copies them into ActivePersonGroups on the main thread.
        /// </summary>
        private List<PersonGroupsItem> PersonGroupsList { get; set; }
        public ObservableCollection<PersonGroupsItem> ActivePersonGroups { get; set; }
        public bool IsEmpty { get; set; }

        public PersonGroupsViewModel(IPersonGroupsCallback callbackListener, int? personGroupTypeId) : base(callbackListener)
        {
            IsEmpty = true;
            this.personGroupTypeId = personGroupTypeId;
            ActivePersonGroups = new ObservableCollection<PersonGroupsItem>();
            // Init is async void, so the constructor returns before loading finishes; until then
            // the collection is empty and IsEmpty stays true.
            Init();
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

                // The page is popped for every failure kind, once the alert has been dismissed.
                await Shell.Current.Navigation.PopAsync();
            },
            async () =>
            {
                await Task.Run(() =>
                {
                    OnPropertyChanged(nameof(ActivePersonGroups));

                    // IsEmpty property must be set at the end of the query params, because its value is calculated and it must be ready before it is requested!
                    IsEmpty = !ActivePersonGroups.Any();
                    OnPropertyChanged(nameof(IsEmpty));
                });
            });
        }

        public async Task Refresh()
        {
            UseCaseFactory useCaseFactory = new UseCaseFactory();

            var loadedList = await useCaseFactory.LoadPersonGroupsUseCase(personGroupTypeId).Use();

            PersonGroupsList = new List<PersonGroupsItem>(loadedList);

            // Awaited, so the list is filled before IsEmpty is computed from it.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                // Clear and refill run inside one main-thread call, so the bound view is not
                // updated between the clear and the last add from this method.
                this.ActivePersonGroups.Clear();

                foreach (var personGroup in PersonGroupsList)
                {
                    ActivePersonGroups.Add(personGroup);
                }
            });

            OnPropertyChanged(nameof(ActivePersonGroups));
        }

        public async Task SendPersonGroupsMemberImageButton()
        {
            UseCaseFactory useCaseFactory = new UseCaseFactory();

            await RunOnceOnNewThread(
            async () =>
            {
                // An unchanged selection skips the send, and no request is made for it.
                if (await PersonGroupsChanged())
                {
                    // The whole ActivePersonGroups collection is passed, unchanged items included.
                    await useCaseFactory.SendPersonGroupsUseCase(personGroupTypeId, ActivePersonGroups).Use();
                }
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
                // Closing the page is tied to the completion step; the error handler of this
                // method, unlike Init's, does not pop the page itself.
                await Shell.Current.Navigation.PopAsync();
            });
        }

        public async Task<bool> PersonGroupsChanged()
        {
            // Counts items whose current IsMember differs from IsMemberLoadedValue, and any count
            // above zero means changed. Example: groups loaded as member, non-member, member, with
            // only the second toggled, give a count of 1 and true; toggling it back gives 0 and
            // false. Task.FromResult only wraps the synchronous result.
            return await Task.FromResult((this.ActivePersonGroups.Where(c => c.IsMember != c.IsMemberLoadedValue).Count()) > 0);
        }

        public interface IPersonGroupsCallback : IBaseCallback, IDialogable
        {
        }
    }
}
