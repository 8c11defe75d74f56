/*
 * Chooses the first screen after start. It asks for the currently logged-in user, plays the
 * animation, then shows the main page when a user exists or the welcome page when none does. A
 * failure during the lookup is reported and also leads to the welcome page.
 */
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;

namespace BriraLio.Presentation.ViewModels
{
    public sealed class SplashViewModel : BaseViewModel<SplashViewModel.ISplashCallback>
    {
        public SplashViewModel(ISplashCallback callbackListener) : base(callbackListener) { }

        public async Task PickUpScreen()
        {
            await RunOnceOnNewThread(
            async () =>
            {
                return await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
            },
            async (user) =>
            {
                await this.Callbacks.ShowAnimation();

                if (user == null)   // show welcome screen
                {
                    await this.Callbacks.ShowWelcomePage();
                }
                else                // show main screen
                {
                    await this.Callbacks.ShowMainPage();
                }
            },
            async (exception) =>
            {
                Crashes.TrackError(exception);      // send an exception report to the development team

                // The animation plays on the error path too, so start-up looks the same whichever
                // page follows.
                await this.Callbacks.ShowAnimation();

                await this.Callbacks.ShowWelcomePage();
            },
            async () =>
            {

            });
        }

        public interface ISplashCallback : IBaseCallback
        {
            Task ShowMainPage();
            Task ShowWelcomePage();
            Task ShowAnimation();
        }
    }
}
