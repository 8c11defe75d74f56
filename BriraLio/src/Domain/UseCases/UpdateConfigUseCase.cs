/*
 * Downloads the app configuration from the API and sets two static App values from it. It then
 * rebuilds local tables for logon fields, NFC logon fields, message types, reductions and function
 * buttons. The database is cleared before the inserts, and each table is then filled from its
 * mapped part of the response.
 */
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public sealed class UpdateConfigUseCase : UseCase<Task>
    {
        private readonly Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public UpdateConfigUseCase(
            Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository,
            Repository<LocalDatabase> localDatabaseRepository
        )
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task Use()
        {
            // ConfigureAwait(false) affects only this await. The awaits inside AllCommandsRun
            // still capture the context.
            await AllCommandsRun().ConfigureAwait(false);
        }

        private async Task AllCommandsRun()
        {
            ConfigResponse configResponse = await apiRepository
                .GetResource()
                .GetConfiguration();

            // The static values are set before the database is touched, so they change even if the
            // clearing or an insert later fails.
            App.MaxMessageAge = configResponse.MaxMessageAge;
            App.RideRegisterDelay = configResponse.RideRegisterDelay;

            // Clearing runs before all five inserts. Each insert is a separate await with no
            // surrounding transaction in this method, so a failure partway through leaves the
            // later tables unfilled.
            await new UseCaseFactory().ClearDatabaseUseCase(false).Use();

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

            // Unlike the other mappers, the reduction mapper also receives the whole response.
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
