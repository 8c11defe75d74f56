/*
 * Returns whatever the user DAO's FindLoginUser query yields from the local database, with no
 * network call and no mapping.
 */
using System;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class GetCurrentLoginUserUseCase : UseCase<Task<User>>
    {
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public GetCurrentLoginUserUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<User> Use()
        {
            // The DAO result is passed straight through, so callers must handle whatever it can
            // return themselves.
            return await localDatabaseRepository
                .GetResource()
                .GetUserDAO()
                .FindLoginUser();
        }
    }
}
