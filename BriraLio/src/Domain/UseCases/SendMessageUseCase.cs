/*
 * Sends a chat message of a given type for the logged-in user, either as text or as a picture. The
 * user and its token come from UpdateUserUseCase called with null. Without a token value the
 * method returns quietly and nothing is sent. The picture argument chooses the endpoint: null
 * sends the text through SendMessage, and non-null uploads the bytes through SendPicture under
 * BuildConfig.CHAT_MESSAGE_SEND_PICTURE_NAME.
 */
using System.Threading.Tasks;
using BriraLio.Configurations;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    using ApiRepository = Data.Base.Repository<BriraLioAPI>;
    using DatabaseRepository = Data.Base.Repository<Data.Database.Local.LocalDatabase>;

    public sealed class SendMessageUseCase : UseCase<Task>
    {
        private readonly ApiRepository apiRepository;
        private readonly DatabaseRepository localDatabaseRepository;
        private readonly int messageType;
        private readonly string message;
        private readonly byte[] picture;

        public SendMessageUseCase(ApiRepository apiRepository,
            DatabaseRepository localDatabaseRepository, int messageType, string message, byte[] picture)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.messageType = messageType;
            this.message = message;
            this.picture = picture;
        }

        public override async Task Use()
        {
            var loggedUser = await new UseCaseFactory().UpdateUserUseCase(null).Use();

            // A missing user, token or token value all end the call silently, without an error.
            if (loggedUser?.Token?.Value == null)
            {
                return;
            }

            // Errors from either request are not caught here, so they reach the caller of Use.
            var response = 
                picture == null ? 
                    await SendTextMessage(loggedUser.Token.Value, messageType, message, picture) : 
                        await SendPictureMessage(loggedUser.Token.Value, messageType, message, picture);
        }

        private async Task<SendMessageResponse> SendPictureMessage(string token, int messageType,
            string message, byte[] picture)
        {
            return await apiRepository.GetResource()
                                .SendPicture(new SendPictureArgs(token, picture, BuildConfig.CHAT_MESSAGE_SEND_PICTURE_NAME, messageType));
        }

        private async Task<SendMessageResponse> SendTextMessage(string token, int messageType,
            string message, byte[] picture)
        {
            return await apiRepository.GetResource()
                                .SendMessage(new SendMessageArgs(token, messageType, message));
        }
    }
}
