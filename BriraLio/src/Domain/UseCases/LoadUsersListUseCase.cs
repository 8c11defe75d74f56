/*
 * Returns every user record the user DAO yields from the local database as a list, without
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;
using System.Linq;

namespace BriraLio.Domain.UseCases
{
    public class LoadUsersListUseCase : UseCase<Task<List<User>>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public LoadUsersListUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<List<User>> Use()
        {
            var users = await localDatabaseRepository
               .GetResource()
               .GetUserDAO()
               .GetAllAsync();

            // Copies the DAO result into a new List to match the declared return type.
            return users.ToList();
        }

    }
}
