/*
 * Builds each domain use case with the repositories and arguments it needs, taking them from the
 * shared RepositoryFactory instance. Every method creates a new use case object and returns it
 * unrun; the caller then calls Use. The local database repository passed in is the factory's
 * single shared one, while each call that needs the API or card configuration repository gets a
 * new one. RepositoryFactory.Init must have run before any method here, since each reads
 * GetInstance, which returns null until then.
 */
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.Repositories;
using BriraLio.Domain.UseCases.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public sealed class UseCaseFactory
    {
        /// <summary>
        /// Each call to GetBriraLioAPIRepository creates a new API repository, so use cases never
        /// share one.
        /// </summary>
        public APIUseCase APITestUseCase() => new APIUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository());

        /// <summary>
        /// Gets the API repository first and the local database second; the constructor takes them
        /// by position, so this order has to match its parameters.
        /// </summary>
        public UseCase<Task> GetInitializeApplicationDataUseCase() => new InitializeApplicationDataUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                            RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// Returns the database entity FunctionButton, not Domain.Models.FunctionButton; both
        /// namespaces are imported here, so the full name picks the entity type.
        /// </summary>
        public UseCase<Task<IEnumerable<Data.Database.Local.Entities.FunctionButton>>> InitializeFunctionButtonsUseCase() => new InitializeFunctionButtonsUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                    RepositoryFactory.GetInstance().GetLocalDatabase());
        /// <summary>
        /// Same pattern as the function buttons: the entity MessageType is named in full to avoid
        /// the imported Domain.Models.MessageType.
        /// </summary>
        public UseCase<Task<IEnumerable<Data.Database.Local.Entities.MessageType>>> LoadAllMessageTypesUseCase() => new LoadAllMessageTypesUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                      RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// The login field dictionary goes first and the user last, around the two repositories;
        /// both are passed through as given, with no null check here.
        /// </summary>
        public UseCase<Task<User>> LoginUserUseCase(Dictionary<string, object> loginFieldsDictionary, User loginUser) => new LoginUserUseCase(loginFieldsDictionary,
                                                                                                                                            RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                            RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                                                            loginUser);

        /// <summary>
        /// exceptUser is passed through unchanged as the last argument, and the returned task
        /// carries no result.
        /// </summary>
        public UseCase<Task> LoginAnyUserUseCase(User exceptUser) => new LoginAnyUserUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                            RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                            exceptUser);

        /// <summary>
        /// Takes no caller input; the use case works from the two repositories alone.
        /// </summary>
        public UseCase<Task> LogoutAllUsersUseCase() => new LogoutAllUsersUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                  RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// Reads from the local database only, so no API repository is created for this call,
        /// unlike the use cases above.
        /// </summary>
        public UseCase<Task<User>> GetCurrentLoginUserUseCase() => new GetCurrentLoginUserUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        public UseCase<Task<List<User>>> LoadUsersListUseCase() => new LoadUsersListUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// UpdateUserUseCase and DeleteUserUseCase share one shape: both repositories, then the
        /// user, and both resolve to a User.
        /// </summary>
        public UseCase<Task<User>> UpdateUserUseCase(User user) => new UpdateUserUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                         RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                         user);

        public UseCase<Task<User>> DeleteUserUseCase(User user) => new DeleteUserUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                         RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                         user);

        /// <summary>
        /// Counts through the local database only; see UsersCountUseCase.
        /// </summary>
        public UseCase<Task<int>> UsersCountUseCase() => new UsersCountUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// The LogonField entity is named in full because Domain.Models.LogonField is a different
        /// type that is also in scope.
        /// </summary>
        public UseCase<Task<List<Data.Database.Local.Entities.LogonField>>> InitializeLoginFieldsUseCase() => new InitializeLoginFieldsUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        public UseCase<Task<List<LogonFieldNFC>>> InitializeLoginFieldNFCsUseCase() => new InitializeLoginFieldNFCsUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// The Models. prefix selects the domain CardUsageHistory for the result, while both
        /// repositories are handed to the use case.
        /// </summary>
        public UseCase<Task<IEnumerable<Models.CardUsageHistory>>> InitializeCardUsageHistoryUseCase() => new InitializeCardUsageHistoryUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                         RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// Resolves to a Token; like UpdateConfigUseCase below, it receives a new API repository
        /// and the shared local database.
        /// </summary>
        public UseCase<Task<Token>> TokenRefreshUseCase() => new TokenRefreshUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                      RepositoryFactory.GetInstance().GetLocalDatabase());
        public UseCase<Task> UpdateConfigUseCase() => new UpdateConfigUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                      RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// clearUserPart goes first, before the repository; it is the only input besides the local
        /// database.
        /// </summary>
        public UseCase<Task> ClearDatabaseUseCase(bool clearUserPart) => new ClearDatabaseUseCase(clearUserPart, RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// Entity Reduction, named in full because Domain.Models.Reduction is also in scope.
        /// </summary>
        public UseCase<Task<List<Data.Database.Local.Entities.Reduction>>> LoadAllUserReductionsUseCase() => new LoadAllUserReductionsUseCase(RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// messageTypeId comes before userId; both are int, so swapping them at a call site still
        /// compiles but passes the wrong values to the use case.
        /// </summary>
        public UseCase<Task<IEnumerable<Models.Message>>> LoadAllMessagesByMessageType(int messageTypeId, int userId) => new LoadAllMessagesByMessageType(RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                                                                  messageTypeId,
                                                                                                                                                  userId);

        /// <summary>
        /// Each call builds a new card configuration repository, which carries a fresh pair of text
        /// and image field size validators; user comes first and the background image resource ID
        /// last.
        /// </summary>
        public UseCase<Task<SkiaSharp.SKBitmap>> CardImageGeneratorUseCase(User user, string backgroundImageResourceID) => new CardImageGeneratorUseCase(user,
                                                                                                                                                          RepositoryFactory.GetInstance().GetCardConfigurationRepository(),
                                                                                                                                                          RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                                                                          backgroundImageResourceID);

        public UseCase<Task> UpdateMessagesUseCase() => new UpdateMessagesUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                  RepositoryFactory.GetInstance().GetLocalDatabase());

        /// <summary>
        /// pictureId is passed through as the last argument, after both repositories.
        /// </summary>
        public UseCase<Task<Image>> LoadPictureForMessageUseCase(string pictureId) => new LoadPictureForMessageUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                 RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                 pictureId);

        /// <summary>
        /// Text overload: the message goes in the text slot and the picture slot gets null.
        /// </summary>
        public UseCase<Task> SendMessageUseCase(int messageType, string message) => new SendMessageUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                         RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                         messageType,
                                                                                                         message,
                                                                                                         null);
        /// <summary>
        /// Picture overload, the mirror of the text one, with null in the text slot and the bytes
        /// in the picture slot. C# picks the overload from the second argument's type, so a bare
        /// null literal there is ambiguous and does not compile.
        /// </summary>
        public UseCase<Task> SendMessageUseCase(int messageType, byte[] picture) => new SendMessageUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                           RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                           messageType,
                                                                                                           null,
                                                                                                           picture);

        /// <summary>
        /// Takes the message type ID after both repositories.
        /// </summary>
        public UseCase<Task> SendMessagesReadUseCase(int messageType) => new SendMessagesReadUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                     RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                     messageType);

        /// <summary>
        /// Needs no repository; the use case is built with no arguments.
        /// </summary>
        public UseCase<Task<string>> ProvideTextForAndroidNFCMessageUseCase() => new ProvideTextForAndroidNFCMessageUseCase();

        /// <summary>
        /// Uses the API repository only; the nullable personGroupTypeId is passed through, null
        /// included.
        /// </summary>
        public UseCase<Task<IEnumerable<PersonGroupsItem>>> LoadPersonGroupsUseCase(int? personGroupTypeId) => new LoadPersonGroupsUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                           personGroupTypeId);

        /// <summary>
        /// Takes the same group type ID plus the list to send, after a new API repository; the
        /// result is again a sequence of PersonGroupsItem.
        /// </summary>
        public UseCase<Task<IEnumerable<PersonGroupsItem>>> SendPersonGroupsUseCase(int? personGroupTypeId,
                                                                                    IEnumerable<PersonGroupsItem> personGroupsList) => new SendPersonGroupsUseCase(    RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                                                                personGroupTypeId,
                                                                                                                                                                                personGroupsList);

        /// <summary>
        /// Unlike the other factory methods, the local database comes before the API repository
        /// here, matching this use case's parameter order.
        /// </summary>
        public UseCase<Task<string>> LoadAllPersonGroupsSeparatedUseCase() => new LoadAllPersonGroupsSeparatedUseCase(RepositoryFactory.GetInstance().GetLocalDatabase(),
                                                                                                                       RepositoryFactory.GetInstance().GetBriraLioAPIRepository());

        /// <summary>
        /// Works only on the given token response; no repository is passed.
        /// </summary>
        public UseCase<Task> TokenResponseProcessUseCase(Data.API.BriraLioAPI.Responses.TokenResponse tokenResponse) => new TokenResponseProcessUseCase(tokenResponse);

        /// <summary>
        /// API repository, user and search text only; the local database is not passed, so the use
        /// case gets the user from the caller.
        /// </summary>
        public UseCase<Task<IEnumerable<BusRideRecordingItem>>> LoadBusRideRecordingUseCase(Data.Database.Local.Entities.User user, string search) => new LoadBusRideRecordingUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                                                                      user,
                                                                                                                                                                                      search);

        /// <summary>
        /// Same shape as loading: API repository, user, then the item to send; it resolves to a
        /// bool.
        /// </summary>
        public UseCase<Task<bool>> SendBusRideRecordingUseCase(Data.Database.Local.Entities.User user, BusRideRecordingItem busRideRecording) => new SendBusRideRecordingUseCase(RepositoryFactory.GetInstance().GetBriraLioAPIRepository(),
                                                                                                                                                                                user,
                                                                                                                                                                                busRideRecording);
    }
}
