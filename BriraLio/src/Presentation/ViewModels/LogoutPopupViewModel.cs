/*
 * Logs out by clearing the local database through the clear use case, then asks the view to close
 * the app. If clearing fails, the error handler reports the exception and shows an alert, and it
 * does not close the app itself.
 */
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;

namespace BriraLio.Presentation.ViewModels
{
    public sealed class LogoutPopupViewModel : BaseViewModel<LogoutPopupViewModel.ILogoutPopupCallback>
    {
        public LogoutPopupViewModel(ILogoutPopupCallback callbackListener) : base(callbackListener) { }

        public async void Logout()
        {
            await RunOnceOnNewThread(async () =>
            {
                await (new UseCaseFactory()).ClearDatabaseUseCase(true).Use();
            },
            async (exception) =>
            {
                Crashes.TrackError(exception);

                await this.Callbacks.DisplayAlert("Błąd", "Nie można wylogować się!", "Zamknij");
            },
            async () =>
            {
                this.Callbacks.CloseApp();
            });
        }

        public interface ILogoutPopupCallback : IBaseCallback, IDialogable
        {
            void CloseApp();
        }
    }
}
