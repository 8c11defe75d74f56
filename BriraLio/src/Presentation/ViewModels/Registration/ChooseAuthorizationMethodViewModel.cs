/*
 * Checks the phone's NFC state before opening the NFC card-reading screen. OnNFCClicked runs
 * inside RunOnce and stops with an alert if CrossNFC reports the reader as disabled or
 * unavailable. ShowNFCScreen is called only when both checks pass. Any exception is tracked in App
 * Center Crashes and shown together with its message.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace BriraLio.Presentation.ViewModels.Registration
{
    public class ChooseAuthorizationMethodViewModel : BaseViewModel<ChooseAuthorizationMethodViewModel.IChooseAuthorizationMethodCallback>
    {
        public ChooseAuthorizationMethodViewModel(IChooseAuthorizationMethodCallback callbackListener) : base(callbackListener)
        {
        }

        public async Task OnNFCClicked()
        {
            await RunOnce(
                async () =>
                {
                    // IsEnabled is checked before IsAvailable, so a phone that fails both checks
                    // sees only the not-enabled alert.
                    if (!Plugin.NFC.CrossNFC.Current.IsEnabled)
                    {
                        await Callbacks.DisplayAlert("Błąd NFC", "Czytnik NFC nie jest włączony. Możesz włączyć czytnik NFC w swoim telefonie w ustawieniach.", "Zamknij");
                        return;
                    }

                    if (!Plugin.NFC.CrossNFC.Current.IsAvailable)
                    {
                        await Callbacks.DisplayAlert("Błąd NFC", "Czytnik NFC nie jest aktywny. Możesz włączyć czytnik NFC w swoim telefonie w ustawieniach.", "Zamknij");
                        return;
                    }
                    
                    await Callbacks.ShowNFCScreen();

                },
                async exception =>
                {
                    Crashes.TrackError(exception);
                    await Callbacks.DisplayAlert("Błąd","Wystąpił błąd:\n" + exception.Message,"Zamknij");
                },
                async () =>
                {

                }
            );

        }

        public interface IChooseAuthorizationMethodCallback : IBaseCallback, IDialogable
        {
            Task ShowNFCScreen();
        }
    }
}
