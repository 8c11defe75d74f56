/*
 * Returns the locally stored messages of one message type for one user, mapped to domain models.
 * Both ids are fixed at construction, and nothing is fetched from the server.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.Models;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class LoadAllMessagesByMessageType : UseCase<Task<IEnumerable<Message>>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        /// <summary>
        /// Captured once, so another type or user needs a new instance.
        /// </summary>
        private readonly int messageTypeId, userId;

        public LoadAllMessagesByMessageType(
            Repository<LocalDatabase> localDatabaseRepository,
            int messageTypeId, 
            int userId)
        {
            this.localDatabaseRepository = localDatabaseRepository;
            this.messageTypeId = messageTypeId;
            this.userId = userId;
        }

        public override async Task<IEnumerable<Message>> Use()
        {
            // Both ids go straight into the DAO query without any validation here.
            var messages = await localDatabaseRepository.GetResource().GetMessageDAO().GetAllByMessageTypeAsc(messageTypeId, userId);
            return MessageMapper.Map(messages);
        }

    }
}
