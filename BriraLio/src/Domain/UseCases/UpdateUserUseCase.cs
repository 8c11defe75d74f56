/*
 * Refreshes a user's data from the API when the stored copy is stale or the card is close to
 * expiry, then saves it and the user's picture locally. Use picks the user, checks freshness,
 * refreshes the configuration and hands over to UpdateUser. UpdateUser logs in again with the
 * stored credentials and processes the token. It then fetches and maps the user info, keeps the
 * stored record Ids, saves the record and writes the picture to a per-user file. A login failure
 * shows an alert on the main page and is rethrown, except for API error 99.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using static BriraLio.Data.API.BriraLioAPI.Args.LoginUserArgs;
using BriraLio.Data.API.BriraLioAPI.Builders;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Configurations;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;
using Newtonsoft.Json;
using Refit;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Domain.UseCases
{
    public class UpdateUserUseCase : UseCase<Task<User>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        /// <summary>
        /// Null means Use falls back to the current logged-in user; otherwise the supplied user is
        /// refreshed.
        /// </summary>
        private readonly User localUser = null;

        public UpdateUserUseCase(Repository<BriraLioAPI> apiRepository, Repository<LocalDatabase> localDatabaseRepository, User user)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.localUser = user;
        }


        /// <summary>
        /// Returns null when no user can be found. Returns the stored user unchanged when it is
        /// still fresh. Otherwise it returns the refreshed user built by UpdateUser.
        /// </summary>
        public override async Task<User> Use()
        {
            var now = DateTime.Now;
            var useCaseFactory = new UseCaseFactory();

            User lastLoginUser;
            if (this.localUser == null)
            {
                lastLoginUser = await useCaseFactory.GetCurrentLoginUserUseCase().Use();
            }
            else
            {
                lastLoginUser = this.localUser;
            }
            if (lastLoginUser == null)
            {
                return null;
            }
            var diffLastUpdated = now - (lastLoginUser.LastUpdated ?? now);
            var diffCardValidToDate = now - (lastLoginUser.Card?.ValidToDate ?? now);

            var iCount = this.localDatabaseRepository.GetResource().GetUserDAO().Count();

            if(iCount == 1)
            {
                lastLoginUser.IsLogged = true;
            }

            // Both conditions must hold to skip the refresh: the last update is at most 24 hours
            // old and the card expires more than 24 hours from now. Example: updated 3 hours ago
            // with the card valid for 10 more days gives 3 ≤ 24 and −240 < −24, so the cached user
            // is returned.
            if((lastLoginUser.LastUpdated != null && diffLastUpdated.TotalHours <= 24) && diffCardValidToDate.TotalHours < -24)
            {
                return lastLoginUser;
            }

            await useCaseFactory.UpdateConfigUseCase().Use();

            return await UpdateUser(lastLoginUser);

        }

        async Task<User> UpdateUser(User user)
        {
            if (user == null)
            {
                return null;
            }

            var useCaseFactory = new UseCaseFactory();
            var loginUserArgs = LoginUserArgsBuilder.Create().BuildFrom(user.LoginCredential);

            TokenResponse tokenResponse = null;

            // The loop body runs once. A success breaks out, every catch branch except code 99
            // rethrows, and code 99 ends the update with null, so no retry happens here.
            while (true)
            {
                try
                {
                    tokenResponse = await this.apiRepository.GetResource().LoginUser(loginUserArgs);

                    if (tokenResponse == null)
                    {
                        return null;
                    }

                    // The token is processed before it is used for the user info and picture
                    // requests below.
                    await useCaseFactory.TokenResponseProcessUseCase(tokenResponse).Use();
                }
                catch(HttpRequestException)
                {
                    // The alert is posted to the main thread and the exception is rethrown, so the
                    // caller still sees the connection failure.
                    Device.BeginInvokeOnMainThread(
                        () => { Application.Current.MainPage.DisplayAlert("Błąd", BuildConfig.GLOBAL_MESSAGE_NO_SERVER_CONNECTION, "Zamknij"); });
                    throw;
                }
                catch(ApiException exception)
                {
                    
                    // The error body is parsed as ErrorStatusResponse. A null result, or a body that
                    // is not JSON, falls through to the generic server-error branch.
                    var apiExceptionContent = ErrorStatusResponse.FromContent(exception.Content);
                    
                    if(apiExceptionContent != null && apiExceptionContent.APIErrorCode == 8 && apiExceptionContent.HttpErrorCode == 400)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);

                        Device.BeginInvokeOnMainThread(
                            () => { Application.Current.MainPage.DisplayAlert("Błąd", "Niepoprawne dane logowania. Sprawdź, czy wszystkie wprowadzone dane są poprawne i spróbuj ponownie.", "Zamknij"); });

                        throw;
                    }
                    else if(apiExceptionContent != null && apiExceptionContent.APIErrorCode == 99 && apiExceptionContent.HttpErrorCode == 400)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);

                        await useCaseFactory.LoginAnyUserUseCase(user).Use();

                        Application.Current.MainPage.DisplayAlert("Błąd", "Twoja karta nie jest ważna lub została zablokowana.\nSkontaktuj się z urzędem w celu przedłużenia ważności karty lub wyjaśnienia sytuacji.\nZostaniesz wylogowany.", "Zamknij").ContinueWith((Task t) =>
                        {
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                        });

                        return null;
                    }
                    else
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(exception);

                        Device.BeginInvokeOnMainThread(
                            () => { Application.Current.MainPage.DisplayAlert("Błąd", "Wystąpił błąd na serwerze.\nNasi programiści pracują już nad tym.\nProsimy spróbować później.", "Zamknij"); });

                        throw;
                    }
                }

                break;
            }
            var userDataResponse = await this.apiRepository.GetResource().GetUserInfo(new UserInfoArgs(tokenResponse?.Token));

            // If the response has no reductions, a null list is passed to the mapper.
            User localUser = UserMapper.Map(userDataResponse, tokenResponse, loginUserArgs.GetLoginUserArgs(), userDataResponse.Reductions?.Select(reduction => reduction.Id).ToList());
            localUser.IsLogged = user.IsLogged;
            localUser.Id = user.Id;
            if(localUser.Card != null && user.Card != null)
            {
                localUser.Card.Id = user.Card.Id;
            }
            if(localUser.Token != null && user.Token != null)
            {
                localUser.Token.Id = user.Token.Id;
            }
            localUser.LastUpdated = DateTime.Now;

            await this.localDatabaseRepository.GetResource().GetUserDAO().UpdateAsync(localUser);

            HttpResponseMessage httpResponseMessage = null;
            byte[] encodedImageData;
            try
            {
                httpResponseMessage = await this.apiRepository.GetResource().GetUserPicture(new UserPictureArgs(tokenResponse?.Token));

                // A missing ContentLength makes the comparison false, so the picture becomes an
                // empty array.
                if (httpResponseMessage != null && httpResponseMessage.IsSuccessStatusCode && httpResponseMessage.Content.Headers.ContentLength > 0)
                {
                    encodedImageData = await httpResponseMessage.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    encodedImageData = new byte[0];
                }
            }
            catch(Exception)
            {
                encodedImageData = new byte[0];
            }
            httpResponseMessage?.Dispose();

            string filename;

            // On UWP the picture goes to the app data directory, and on other platforms to the
            // personal documents folder. The file name is picture_ followed by the user Id.
            if(Device.RuntimePlatform == Device.UWP)
            {
                filename = Path.Combine(FileSystem.AppDataDirectory, $"picture_{localUser.Id}");
            }
            else
            {
                filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), $"picture_{localUser.Id}");
            }
            var bFileExists = File.Exists(filename);
            long iLength = 0;
            if(File.Exists(filename))
            {
                FileInfo fileInfo = new FileInfo(filename);
                iLength = fileInfo.Length;
            }
            // A file is written when it does not exist, when it is empty, or when new data
            // arrived. An empty download therefore never replaces a non-empty picture: an existing
            // 5000-byte file with 0 new bytes is kept, while a missing file gets an empty
            // placeholder.
            if(!bFileExists || iLength == 0 || encodedImageData.Length != 0)
            {
                File.WriteAllBytes(filename, encodedImageData);
            }

            return localUser;

        }

    }
}
