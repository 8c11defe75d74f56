/*
 * Logs in a card holder using login fields that the server defines for NFC, together with the card
 * number read over NFC. Construction starts InitLogonFields, which fetches the field definitions
 * and asks the callback to turn them into entries kept in fieldEntries. OnLogin later reads the
 * entries' current values into a credential dictionary, logs out every stored user, logs in and
 * then checks that a token came back. Errors are sorted by type into Polish alerts, and all of
 * them except connection failures are also tracked in App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BriraLio.Configurations;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Common;
using BriraLio.Presentation.Views.Common;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Refit;

namespace BriraLio.Presentation.ViewModels.Registration
{
    public sealed class CardRegistrationViewModel : BaseViewModel<CardRegistrationViewModel.ICardRegistrationCallback>
    {
        /// <summary>
        /// Set only on InitLogonFields' success path. It stays null when the definition list is
        /// empty or loading fails.
        /// </summary>
        private List<IFieldEntry> fieldEntries;

        private readonly string mifareNumber;
        
        public CardRegistrationViewModel(ICardRegistrationCallback callbackListener, string mifareNumber) : base(callbackListener)
        {
            // InitLogonFields is started before mifareNumber is assigned, and its success delegate
            // reads that field.
            InitLogonFields();
            this.mifareNumber = mifareNumber;
        }

        /// <summary>
        /// async void, so callers cannot await the login; all feedback reaches the user through the
        /// callback's alerts and ShowMainPage.
        /// </summary>
        public async void OnLogin()
        {
            await RunOnceOnNewThread(async () =>
                {
                    // All stored users are logged out first. The login use case then gets the
                    // credential built from the fields' current values, with null as its second
                    // argument.
                    await new UseCaseFactory().LogoutAllUsersUseCase().Use();
                    await new UseCaseFactory().LoginUserUseCase(GenerateCredential(), null).Use();
                    User user = await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
                    // A missing user or a null token value counts as bad credentials. This
                    // exception is neither an HttpRequestException nor an ApiException, so the
                    // handler below shows its message after the generic error prefix.
                    if (user?.Token?.Value == null)
                    {
                        throw new Exception("Niepoprawne dane logowania. Sprawdź, czy wszystkie wprowadzone dane są poprawne i spróbuj ponownie.");
                    }
                },
                async exception =>
                {
                    if (exception is HttpRequestException)
                    {
                        await Callbacks.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                    }
                    //user api exception not 200 ok, because indication of error
                    else if (exception is ApiException)
                    {
                        // An error body with code 8 and HTTP 400 is shown as rejected credentials,
                        // and code 99 with HTTP 400 as an invalid or blocked card. Both values
                        // must match, so code 8 with HTTP 401 gets the generic server message.
                        var apiException = exception as ApiException;
                        // The error body is parsed as JSON; if it parses to null or is not JSON
                        // (e.g. a gateway's error page), neither code check matches and the
                        // generic server message is shown.
                        var errorStatusResponse = ErrorStatusResponse.FromContent(apiException?.Content);
                        //login failed
                        if (errorStatusResponse?.APIErrorCode == 8 &&
                            errorStatusResponse.HttpErrorCode == 400)
                        {
                            Crashes.TrackError(exception);
                            await Callbacks.DisplayAlert("Błąd", "Niepoprawne dane logowania. Sprawdź, czy wszystkie wprowadzone dane są poprawne i spróbuj ponownie.", "Zamknij");
                        }
                        else if (errorStatusResponse?.APIErrorCode == 99 && errorStatusResponse.HttpErrorCode == 400)
                        {
                            Crashes.TrackError(exception);
                            await Callbacks.DisplayAlert("Błąd", "Twoja karta nie jest ważna lub została zablokowana.\nSkontaktuj się z urzędem w celu przedłużenia ważności karty lub wyjaśnienia sytuacji.\nZostaniesz wylogowany.", "Zamknij");
                        }
                        else
                        {
                            Crashes.TrackError(exception);
                            await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij");
                        }
                    }
                    else
                    {
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd:\n" + exception.Message, "Zamknij");
                    }
                },
                async () =>
                {
                    await Callbacks.ShowMainPage();
                }
            );
        }
        
        /// <summary>
        /// Runs in the background from the constructor; OnLogin needs it to have finished, because
        /// GenerateCredential reads fieldEntries.
        /// </summary>
        private async void InitLogonFields()
        {
            await RunOnceOnNewThread(
                () => { return new UseCaseFactory().InitializeLoginFieldNFCsUseCase().Use(); },
                async logonNFCList =>
                {
                    // An empty definition list is treated as a server fault: a synthetic exception
                    // is tracked, the generic server alert is shown, and fieldEntries stays null.
                    if (logonNFCList.Count > 0)
                    {
                        fieldEntries = Callbacks.CreateAndInitFieldEntries(logonNFCList, mifareNumber);
                        // The added entry, built with true, puts a MifareUsed key in the
                        // credential next to the server-defined fields. A server field with the
                        // same name would make GenerateCredential throw.
                        fieldEntries.Add(new MifareUsedFieldEntry(true,"MifareUsed"));
                    }
                    else
                    {
                        Exception exception = new Exception("Field NFC Entries list is empty!");
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij");
                    }
                },
                async exception =>
                {
                    // Unlike OnLogin, this handler does not parse the ApiException body; every API
                    // failure here gets the generic server message.
                    if (exception is HttpRequestException)
                    {
                        await Callbacks.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij");
                    }
                    //user api exception not 200 ok, because indication of error
                    else if (exception is ApiException)
                    {
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij");
                    }
                    else
                    {
                        Crashes.TrackError(exception);
                        await Callbacks.DisplayAlert("Błąd", "Wystąpił błąd:\n" + exception.Message, "Zamknij");
                    }
                }
            );
        }

        /// <summary>
        /// Reads each entry's FieldValue at call time, in list order. Dictionary.Add throws
        /// ArgumentException if a FieldName repeats, and a null fieldEntries makes the foreach
        /// throw NullReferenceException.
        /// </summary>
        private Dictionary<string, object> GenerateCredential()
        {
            Dictionary<string,object> Credential = new Dictionary<string, object>();
            foreach (IFieldEntry fieldEntry in fieldEntries)
            {
                Credential.Add(fieldEntry.FieldName, fieldEntry.FieldValue);
            }
            return Credential;
        }

        public interface ICardRegistrationCallback : IBaseCallback, IDialogable
        {
            /// <summary>
            /// Receives the field definitions together with the NFC card number and returns the
            /// entries whose names and values make up the credential.
            /// </summary>
            List<IFieldEntry> CreateAndInitFieldEntries(List<LogonFieldNFC> logonFieldNFCs, string mifareNumber);
            Task ShowMainPage();
        }
    }
}
