/*
 * Builds the front-of-card image for the currently logged-in user and exposes it to the view as an
 * image source. It rebuilds the image whenever a CardsListPage sends the user-changed message. The
 * constructor runs InitCardDetails at once and subscribes to that message. InitCardDetails hands
 * the user lookup and image generation to RunOnceOnNewThread, along with a result handler that
 * publishes the image and an error handler. When no user is logged in, the error handler reports
 * the error, shows an alert, clears the database and asks the view to close the app; other errors
 * are only reported and shown.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Configurations;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Exceptions;
using BriraLio.Presentation.Views;
using Microsoft.AppCenter.Crashes;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels
{
    public sealed class CardDetailsViewModel : BaseViewModel<CardDetailsViewModel.ICardDetailsCallbacks>
    {
        /// <summary>
        /// Set only by the result handler in InitCardDetails; as a plain auto-property it reaches
        /// the view only through the explicit OnPropertyChanged call that follows the assignment.
        /// </summary>
        public ImageSource UserCardFrontImageSource { get; set; }

        public CardDetailsViewModel(ICardDetailsCallbacks callbackListener) : base(callbackListener)
        {
            InitCardDetails();

            // The handler reruns the whole load, so the card picture follows whichever user became
            // the logged-in one.
            MessagingCenter.Subscribe<CardsListPage>(this, App.MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE, (sender) =>
            {
                InitCardDetails();
            });
        }

        ~CardDetailsViewModel() => MessagingCenter.Unsubscribe<CardsListPage>(this, App.MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE);

        private async void InitCardDetails()
        {
            await RunOnceOnNewThread(async () =>
            {
                var user = await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
                // Throwing instead of returning null sends the no-user case to the error handler
                // below, which treats it as fatal rather than as a display error.
                if (user is null) throw new NoLoginUserException("Impossible! No logged in user. Need to restart an application!");

                return await new UseCaseFactory().CardImageGeneratorUseCase(user, BuildConfig.CARD_FRONT_IMAGE_FILE_PATH).Use();
            },
            async (cardFrontImage) =>
            {
                this.UserCardFrontImageSource = (SKBitmapImageSource)cardFrontImage;

                OnPropertyChanged(nameof(UserCardFrontImageSource));
            },
            async (exception) =>
            {
                if (exception is NoLoginUserException)   // no one user is logged in
                {
                    Crashes.TrackError(exception);

                    await this.Callbacks.DisplayAlert("Błąd", "Brak zalogowanego użytkownika! Aplikacja zostanie zamknięta.", "Zamknij");

                    // The database is cleared only after the alert has been dismissed, and
                    // CloseApp runs only after the clear has finished.
                    await new UseCaseFactory().ClearDatabaseUseCase(true).Use();

                    this.Callbacks.CloseApp();
                }
                else
                {
                    Crashes.TrackError(exception);

                    await this.Callbacks.DisplayAlert("Błąd", "Wystąpił błąd:\n" + exception.Message, "Zamknij");
                }
            });
        }

        public interface ICardDetailsCallbacks : IBaseCallback, IDialogable
        {
            void CloseApp();
        }
    }
}
