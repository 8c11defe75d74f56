/*
 * Reads every NFC logon field stored in the local database and returns them as a list, without
 * contacting the server. The rows are the ones InitializeApplicationDataUseCase inserts from the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class InitializeLoginFieldNFCsUseCase : UseCase<Task<List<LogonFieldNFC>>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public InitializeLoginFieldNFCsUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<List<LogonFieldNFC>> Use()
        {
            var logonFieldsNFC = await localDatabaseRepository
                .GetResource()
                .GetLogonFieldNFCDAO()
                .GetAllAsync();

            // Materializes the DAO result into a List to match the declared return type.
            return logonFieldsNFC.ToList();
        }
    }
}
