/*
 * Counts the users stored in the local database: Use asks the repository's resource for the user
 * DAO and awaits its CountAsync.
 */
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.UseCases.Base;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class UsersCountUseCase : UseCase<Task<int>>
	{
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public UsersCountUseCase(Repository<LocalDatabase> localDatabaseRepository)
        {
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<int> Use()
        {
            // The count is queried afresh each time Use runs; nothing is stored in the use case.
            return await localDatabaseRepository.GetResource().GetUserDAO().CountAsync();
        }
    }
}
