/*
 * Removes one user record, fixed at construction, from the local database through the user DAO. It
 * returns that same object, so a non-null result means a removal was requested. With no user
 * supplied, Use does nothing and returns null.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class DeleteUserUseCase : UseCase<Task<User>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        /// <summary>
        /// User to remove. It defaults to null, which turns Use into a no-op.
        /// </summary>
        private readonly User localUser;

        public DeleteUserUseCase(
            Repository<BriraLioAPI> apiRepository, 
            Repository<LocalDatabase> localDatabaseRepository, 
            User user = null)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            localUser = user;
        }

        public override async Task<User> Use()
        {
            if (localUser == null)
            {
                return null;
            }

            await localDatabaseRepository
                .GetResource()
                .GetUserDAO()
                .RemoveAsync(localUser);

            // The object passed in is handed back unchanged after the DAO call completes.
            return localUser;
        }
    }
}
