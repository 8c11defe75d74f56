/*
 * Reads every logon field stored in the local database and returns them as a list, without
 * contacting the server. The rows are the ones InitializeApplicationDataUseCase inserts from the
 * configuration response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.Mappers;
using BriraLio.Domain.UseCases.Base;

namespace BriraLio.Domain.UseCases
{
    public class InitializeLoginFieldsUseCase : UseCase<Task<List<LogonField>>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public InitializeLoginFieldsUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<List<LogonField>> Use()
        {
            var logonFields = await localDatabaseRepository
                .GetResource()
                .GetLogonFieldDAO()
                .GetAllAsync();

            // Copies the DAO result into a new List to satisfy the declared return type.
            return logonFields.ToList();
        }
    }
}
