/*
 * Prepares app data on the welcome screen and then picks which login screen to show. OnProceed
 * runs a full initial data load when no users are stored, or otherwise only a config update. After
 * that, the callback gets either the manual-plus-NFC login screen or the manual-only one, based on
 * NFC support and platform. Errors are sorted by type into alerts, and all of them except
 * connection failures are tracked in App Center Crashes.
 */
using System;
using System.Net.Http;
using BriraLio.Configurations;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Plugin.NFC;
using Refit;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Registration
{
    public sealed class WelcomeViewModel : BaseViewModel<WelcomeViewModel.IWelcomePageCallback>
    {
        /// <summary>
        /// Recomputed on every read by querying the user count, and the setter discards what it is
        /// given.
        /// </summary>
        public bool IsFirstTimeEverRunning { get => GetIsFirstTimeEverRunning(); set{} }

        public WelcomeViewModel(IWelcomePageCallback callbackListener) : base(callbackListener)
        {
            
        }

        private bool GetIsFirstTimeEverRunning()
        {
            // .Result blocks the calling thread until the count task finishes; a count of zero
            // means no user has been stored yet.
            return new UseCaseFactory().UsersCountUseCase().Use().Result == 0;
        }

        public async void OnProceed()
        {
            await RunOnceOnNewThread(
                async () =>
                {
                    // Zero users leads to the full initial data load, and any other count only
                    // refreshes the config.
                    if(IsFirstTimeEverRunning)
                    {
                        await new UseCaseFactory().GetInitializeApplicationDataUseCase().Use();
                    }
                    else
                    {
                        await new UseCaseFactory().UpdateConfigUseCase().Use();
                    }
                },
                async exception =>
                {
                    if (exception is HttpRequestException)
                    {
                        await Callbacks.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                    }
                    //user api exception not 200 ok, because indication of error
                    else if (exception is ApiException || exception is NullReferenceException)
                    {
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij");
                    }
                    else
                    {
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd:\n" + exception.Message, "Zamknij");
                    }
                },
                async () =>
                {

                    // The NFC option is offered only where CrossNFC reports support and the
                    // platform is not iOS, so iOS always gets the manual-only screen.
                    if (CrossNFC.IsSupported && Device.RuntimePlatform != Device.iOS)
                    {
                        Callbacks.ShowManualAndNFCLoginScreen();
                    }
                    else
                    {
                        Callbacks.ShowManualLoginScreen();
                    }
                }
            );
        }

        public interface IWelcomePageCallback : IDialogable, IBaseCallback
        {
            void ShowManualLoginScreen();
            void ShowManualAndNFCLoginScreen();
        }
    }
}
