/*
 * Loads the signed-in user's name, card expiry date and reductions for a code popup as soon as the
 * view model is built. The constructor starts LoadUserReductions without awaiting it, so the name
 * and date properties fill in later and announce themselves through OnPropertyChanged. The
 * reductions list then goes to the callback, which builds its views from it. Failures are only
 * reported to App Center Crashes, and the user sees no alert.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home
{
    public sealed class CodePopupPageViewModel : BaseViewModel<ICodePopupPageCallback>
    {
        public string UserCardValidToText { get; set; }
        public string UserFirstAndLastNameText { get; set; }

        public CodePopupPageViewModel(ICodePopupPageCallback callbackListener) : base(callbackListener)
        {
            LoadUserReductions();
        }

        public async Task LoadUserReductions()
        {

            await RunOnceOnNewThread(
                async () =>
                {
                    UseCaseFactory useCaseFactory = new UseCaseFactory();
                    User user = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
                    // A missing user aborts the load with ApplicationException, so the reductions
                    // request below is never made.
                    if (user == null)
                    {
                        throw new ApplicationException();
                    }

                    UserFirstAndLastNameText = user.FirstName + " " + user.LastName;
                    this.OnPropertyChanged("UserFirstAndLastNameText");

                    // If the user has no card or no expiry date, UserCardValidToText is not
                    // touched. Otherwise it is formatted as two-digit day, two-digit month and
                    // four-digit year, separated by dots.
                    if(user?.Card?.ValidToDate != null)
                    {
                        UserCardValidToText = user.Card.ValidToDate?.ToString("dd.MM.yyyy")??"";
                        this.OnPropertyChanged("UserCardValidToText");
                    }

                    return await useCaseFactory.LoadAllUserReductionsUseCase().Use();
                },
                async reductions =>
                {
                    // The callback is invoked inside Task.Run, so it runs on a thread-pool thread.
                    // A null reductions result is dropped without calling it.
                    await Task.Run(() =>
                    {
                        if (reductions != null)
                        {
                            Callbacks.CreateViewForUserReductions(reductions);
                        }
                    });
                },
                async exception =>
                {
                    Crashes.TrackError(exception);
                },
                async () =>
                {
                }
            );
        }
    }
}
