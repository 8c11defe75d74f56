/*
 * Makes sure the local message type table has rows, then returns all stored types. While the table
 * is empty, it fetches the server configuration, updates the two static App settings and inserts
 * the mapped message types. It stops after five attempts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class LoadAllMessageTypesUseCase : UseCase<Task<IEnumerable<MessageType>>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public LoadAllMessageTypesUseCase(
          Repository<BriraLioAPI> apiRepository,
          Repository<LocalDatabase> localDatabaseRepository)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<IEnumerable<MessageType>> Use()
        {
            var iteration = 0;
            // The count is read by waiting synchronously on Result. With iteration running 0 to 4,
            // at most five fetches happen, for example when every configuration has no message
            // types. A fetch that throws ends the use case.
            while (localDatabaseRepository.GetResource().GetMessageTypeDAO().GetAllAsync().Result.Count() == 0 && iteration < 5)
            {
                var configResponse = await apiRepository.GetResource().GetConfiguration();

                App.MaxMessageAge = configResponse.MaxMessageAge;
                App.RideRegisterDelay = configResponse.RideRegisterDelay;

                await localDatabaseRepository
                    .GetResource()
                    .GetMessageTypeDAO()
                    .AddRangeAsync(MessageTypeMapper.Map(configResponse.MessageTypes));
                iteration++;
            }
            // After five fruitless attempts this can still return an empty set.
            return await localDatabaseRepository.GetResource().GetMessageTypeDAO().GetAllAsync();
        }
    }
}
