using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriraLio.Domain.UseCases
{
    /// <summary>
    /// Syncs the logged user's messages: asks the server for those newer than the newest stored
    /// one, adds the new ones, updates the known ones, counts the new unread office messages per
    /// type under "{messageTypeId}|{userId}" and deletes those older than App.MaxMessageAge days.
    /// </summary>
    public sealed class UpdateMessagesUseCase : UseCase<Task>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public UpdateMessagesUseCase(Repository<BriraLioAPI> apiRepository, Repository<LocalDatabase> localDatabaseRepository)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        /// <summary>
        /// The Preferences key of a user's unread counter for one message type.
        /// </summary>
        public static string UnreadCounterKey(int messageTypeId, int? userId) => Convert.ToString(messageTypeId) + "|" + Convert.ToString(userId);

        public override async Task Use()
        {
            var activeToken = await new UseCaseFactory().TokenRefreshUseCase().Use();
            var loggedUser = await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();

            if (activeToken?.Value == null || loggedUser == null)
                return;

            var messageDAO = localDatabaseRepository.GetResource().GetMessageDAO();
            var newestMessage = await messageDAO.GetNewest(loggedUser.Id);
            var messageResponse = await apiRepository.GetResource().GetMessages(new MessageArgs(activeToken.Value, newestMessage?.Id ?? 0, true));

            var messages = MessageMapper.Map(messageResponse?.Messages, loggedUser.Id).ToList();
            var knownIds = (await messageDAO.GetAllAsync()).Select(message => message.Id).ToHashSet();
            var newMessages = messages.Where(message => !knownIds.Contains(message.Id)).ToList();

            await messageDAO.AddRangeAsync(newMessages);
            await messageDAO.UpdateRangeAsync(messages.Where(message => knownIds.Contains(message.Id)).ToList());

            foreach (var unread in newMessages.Where(message => message.SentByGov && message.DateRead == null).GroupBy(message => message.MessageType))
            {
                var key = UnreadCounterKey(unread.Key, loggedUser.Id);
                Preferences.Set(key, Preferences.Get(key, 0) + unread.Count());
            }

            await messageDAO.DeleteOld(App.MaxMessageAge);
        }
    }
}
