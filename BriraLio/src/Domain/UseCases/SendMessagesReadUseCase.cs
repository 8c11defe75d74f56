/*
 * Marks the messages of one type as read, first on the server and then in the local database. The
 * logged-in user and token come from UpdateUserUseCase called with null, and nothing happens when
 * no token value is available. After the API call, the user's messages of that type are loaded.
 * Each one gets DateRead set to the current local time and is saved one at a time.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    using ApiRepository = Data.Base.Repository<BriraLioAPI>;
    using DatabaseRepository = Data.Base.Repository<Data.Database.Local.LocalDatabase>;

    public sealed class SendMessagesReadUseCase : UseCase<Task>
    {
        private readonly ApiRepository apiRepository;
        private readonly DatabaseRepository localDatabaseRepository;
        private readonly int messageType;

        public SendMessagesReadUseCase(ApiRepository apiRepository,
            DatabaseRepository localDatabaseRepository, int messageType)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            this.messageType = messageType;
        }

        public override async Task Use()
        {
            var loggedUser = await new UseCaseFactory().UpdateUserUseCase(null).Use();

            // Returning without error means the caller cannot tell a missing login from a
            // successful call.
            if (loggedUser?.Token?.Value == null)
            {
                return;
            }

            // The local read dates are set only after the API call succeeded; its failure reaches
            // the caller. Unwrap makes Use wait until the local updates finish.
            await
                apiRepository.GetResource()
                    .SendMessagesRead(new SendMessageReadArgs(loggedUser.Token.Value, messageType)).ContinueWith(
                        async (t) =>
                        {
                            // Awaiting the finished task rethrows its exception, which stops the
                            // continuation before any message is touched.
                            await t;
                            var messages = await localDatabaseRepository.GetResource().GetMessageDAO()
                                .GetAllByMessageTypeAsc(messageType, loggedUser.Id);

                            foreach (var message in messages)
                            {
                                // Every loaded message is stamped, including ones already read, so
                                // an earlier DateRead is replaced.
                                message.DateRead = DateTime.Now;
                                await localDatabaseRepository.GetResource().GetMessageDAO()
                                    .UpdateAsync(message);
                            }
                        }).Unwrap();
        }
    }
}
