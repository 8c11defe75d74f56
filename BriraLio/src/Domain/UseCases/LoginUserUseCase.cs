/*
 * Logs a user in and returns the resulting local User, or null when the credential request yields
 * no token. With no stored user given, it builds login arguments from the form fields, gets a
 * token from the API, and fetches the user's info. It then merges that info into the local user
 * table and saves the profile picture to a file. With a stored user, it marks that user as logged
 * in locally and skips the login endpoint. Both successful paths end by running the message update
 * use case, and every step is awaited before the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Builders;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Domain.UseCases
{
    using ApiRepository = Data.Base.Repository<BriraLioAPI>;
    using DatabaseRepository = Data.Base.Repository<Data.Database.Local.LocalDatabase>;

    /// <summary>
    ///     Use case to login a user using the application API
    /// </summary>
    public class LoginUserUseCase : UseCase<Task<User>>
    {
        private readonly ApiRepository apiRepository;
        private readonly DatabaseRepository localDatabaseRepository;
        /// <summary>
        /// Raw form values, used only when loginUser is null; LoginUserArgsBuilder turns them into
        /// the login arguments.
        /// </summary>
        private readonly Dictionary<string, object> loginFieldsDictionary;
        /// <summary>
        /// A previously stored user to log in again; when set, the form fields and the API login
        /// call are skipped.
        /// </summary>
        private readonly User loginUser;

        /// <summary>
        ///     Constructor accepting fields for POST HTTP request from user login form.
        /// </summary>
        /// <param name="loginFieldsDictionary"></param>
        /// <param name="apiRepository"></param>
        /// <param name="localDatabaseRepository"></param>
        /// <param name="loginUser"></param>
        public LoginUserUseCase(
            Dictionary<string, object> loginFieldsDictionary,
            ApiRepository apiRepository,
            DatabaseRepository localDatabaseRepository,
            User loginUser)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.loginFieldsDictionary = loginFieldsDictionary;
            this.loginUser = loginUser;
        }

        /// <summary>
        ///     Use the HTTP POST request.
        /// </summary>
        /// <returns>The logged user, or null when the login request fails.</returns>
        public override async Task<User> Use()
        {
            var creator = new UseCaseFactory();
            User userToLogin;

            // A null loginUser selects the credential login; otherwise the stored user is reused.
            if (loginUser == null)
            {
                var loginUserArgs = Data.API.BriraLioAPI.Builders.LoginUserArgsBuilder
                    .Create()
                    .BuildFrom(loginFieldsDictionary);
                TokenResponse tokenResponse;

                try
                {
                    // Any exception from the login request counts as a failed login, so network
                    // and server errors both end in a null result rather than a throw.
                    tokenResponse = await apiRepository.GetResource().LoginUser(loginUserArgs);
                }
                catch (Exception) 
                {
                    // discard errors from login
                    tokenResponse = null;
                }

                // Returning here skips the database, the picture and the message update entirely.
                if (tokenResponse == null)
                {
                    return null;
                }

                await creator.TokenResponseProcessUseCase(tokenResponse).Use();

                // Unlike the login call, failures of the user-info request are not caught and
                // reach the caller.
                var userInfoResponse =
                    await apiRepository.GetResource().GetUserInfo(new UserInfoArgs(tokenResponse.Token));

                // When the response has no reductions, the id list passed to the mapper is null
                // rather than empty.
                var mappedUser = UserMapper.Map(
                    userInfoResponse,
                    tokenResponse,
                    loginUserArgs.GetLoginUserArgs(),
                    userInfoResponse.Reductions?.Select(reduction => reduction.Id).ToList());

                // The login credential is the key that decides between updating an existing local
                // user and adding a new one.
                var pickFromDatabaseUser = await localDatabaseRepository.GetResource()
                    .GetUserDAO()
                    .FindUser(mappedUser.LoginCredential);

                if (pickFromDatabaseUser != null)
                {
                    userToLogin = pickFromDatabaseUser;
                    userToLogin.IsLogged = true; // force to be logged
                    await localDatabaseRepository.GetResource().GetUserDAO().UpdateAsync(userToLogin);
                    // The stored row is kept rather than the freshly mapped user, and the value
                    // returned by UpdateUserUseCase replaces userToLogin for the later steps.
                    userToLogin = await creator.UpdateUserUseCase(userToLogin).Use();
                }
                else
                {
                    userToLogin = mappedUser;
                    userToLogin.IsLogged = true;
                    await localDatabaseRepository.GetResource().GetUserDAO().AddAsync(userToLogin);

                    // After the insert, the user is read back through GetCurrentLoginUserUseCase
                    // instead of keeping mappedUser; the ?. on Id below allows for that result
                    // being null.
                    userToLogin = await creator.GetCurrentLoginUserUseCase().Use();
                }

                // download profile picture
                byte[] picture;

                // Any failure while downloading leaves an empty picture, so the download itself
                // never aborts the login and a file is still written.
                try
                {
                    using var pictureResponse =
                        await apiRepository.GetResource().GetUserPicture(new UserPictureArgs(tokenResponse.Token));

                    // A missing Content-Length compares as false here, so the body is only read
                    // from a successful answer whose header reports more than zero bytes;
                    // otherwise an empty picture is written.
                    if (pictureResponse?.IsSuccessStatusCode == true && pictureResponse.Content.Headers.ContentLength > 0)
                    {
                        picture = await pictureResponse.Content.ReadAsByteArrayAsync();
                    }
                    else
                    {
                        picture = new byte[0];
                    }
                }
                catch (Exception) 
                {
                    picture = new byte[0];
                }

                string picturePath;

                // The file name depends only on the user id, so each login overwrites that user's
                // earlier picture; a null user gives the name picture_ with no id.
                if (Device.RuntimePlatform == Device.UWP)
                {
                    // overwrite the same image
                    picturePath = Path.Combine(FileSystem.AppDataDirectory, string.Format("picture_{0}", userToLogin?.Id));
                    File.WriteAllBytes(picturePath, picture);
                }
                else
                {
                    // Platforms other than UWP store the picture in the MyDocuments special folder
                    // instead of the app data directory.
                    picturePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments),
                        string.Format("picture_{0}", userToLogin?.Id));
                    File.WriteAllBytes(picturePath, picture);
                }
            }
            else
            {
                // The logout-all use case runs before the stored user is flagged and saved.
                await creator.LogoutAllUsersUseCase().Use();
                userToLogin = loginUser;
                userToLogin.IsLogged = true;
                await localDatabaseRepository.GetResource().GetUserDAO().UpdateAsync(userToLogin);

                userToLogin = await new UseCaseFactory().UpdateUserUseCase(userToLogin).Use();
            }

            // Runs on both successful paths after the local user is settled; a failed credential
            // login never reaches it.
            await creator.UpdateMessagesUseCase().Use();

            return userToLogin;
        }
    }
}
