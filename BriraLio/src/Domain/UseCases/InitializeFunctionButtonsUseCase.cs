/*
 * Makes sure the local function button table has rows, then returns all stored buttons. While the
 * table is empty, it fetches the server configuration, updates the two static App settings and
 * inserts the mapped buttons. It stops after five attempts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;
using static PanCardView.Extensions.CardViewExtensions;

namespace BriraLio.Domain.UseCases
{
    public class InitializeFunctionButtonsUseCase : UseCase<Task<IEnumerable<FunctionButton>>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public InitializeFunctionButtonsUseCase(
          Repository<BriraLioAPI> apiRepository,
          Repository<LocalDatabase> localDatabaseRepository)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<IEnumerable<FunctionButton>> Use()
        {
            var iteration = 0;
            // The count is read by waiting synchronously on Result. With iteration running 0 to 4,
            // at most five fetches happen, for example when every configuration carries no
            // buttons. A fetch that throws ends the loop and the use case.
            while (localDatabaseRepository.GetResource().GetFunctionButtonDAO().GetAllAsync().Result.Count() == 0 && iteration < 5)
            {
                var configResponse = await apiRepository.GetResource().GetConfiguration();

                App.MaxMessageAge = configResponse.MaxMessageAge;
                App.RideRegisterDelay = configResponse.RideRegisterDelay;

                await localDatabaseRepository
                    .GetResource()
                    .GetFunctionButtonDAO()
                    .AddRangeAsync(FunctionButtonMapper.Map(configResponse.FunctionButtons));
                iteration++;
            }
            // After five fruitless attempts this can still return an empty set.
            return await localDatabaseRepository.GetResource().GetFunctionButtonDAO().GetAllAsync();
        }
    }
}
