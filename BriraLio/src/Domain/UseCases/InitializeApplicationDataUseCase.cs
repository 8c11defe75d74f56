/*
 * Fetches the server configuration and rebuilds the local reference tables from it. Two settings
 * are copied into static App properties first. Then the clearing use case runs, and the mapped
 * logon fields, NFC logon fields, message types, reductions and function buttons are inserted in
 * that order. Clearing happens only after the fetch has succeeded, so a failed fetch leaves the
 * existing tables untouched.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class InitializeApplicationDataUseCase : UseCase<Task>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public InitializeApplicationDataUseCase(
            Repository<BriraLioAPI> apiRepository,
            Repository<LocalDatabase> localDatabaseRepository
        )
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task Use()
        {
            // Any exception from the fetch, the clearing or an insert propagates to the caller.
            // Inserts made before the failure stay in place.
            await AllCommandsRun().ConfigureAwait(false);
        }

        private async Task AllCommandsRun()
        {
            var configResponse = await apiRepository.GetResource().GetConfiguration();

            // These statics are set before the database is cleared. They keep the new values even
            // if a later insert throws.
            App.MaxMessageAge = configResponse.MaxMessageAge;
            App.RideRegisterDelay = configResponse.RideRegisterDelay;

            await new UseCaseFactory()
                .ClearDatabaseUseCase(true)
                .Use();

            await localDatabaseRepository
                .GetResource()
                .GetLogonFieldDAO()
                .AddRangeAsync(LoginFieldMapper.Map(configResponse.LogonFields));

            await localDatabaseRepository
                .GetResource()
                .GetLogonFieldNFCDAO()
                .AddRangeAsync(LogonFieldNFCMapper.Map(configResponse.LogonFieldsNFC));

            await localDatabaseRepository
                .GetResource()
                .GetMessageTypeDAO()
                .AddRangeAsync(MessageTypeMapper.Map(configResponse.MessageTypes));

            // Unlike the other mappers, the reduction mapper also receives the whole configuration
            // response along with its reductions list.
            await localDatabaseRepository
                .GetResource()
                .GetReductionDAO()
                .AddRangeAsync(ReductionMapper.Map(configResponse.Reductions, configResponse));

            await localDatabaseRepository
                .GetResource()
                .GetFunctionButtonDAO()
                .AddRangeAsync(FunctionButtonMapper.Map(configResponse.FunctionButtons));
        }
    }
}
