/*
 * Marks locally stored users as logged out by delegating to the user DAO's LogoutAllUsersAsync;
 * Use makes no API request.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Domain.UseCases.Base;
using ApiRepository = BriraLio.Data.Base.Repository<BriraLio.Data.API.BriraLioAPI.BriraLioAPI>;
using DatabaseRepository = BriraLio.Data.Base.Repository<BriraLio.Data.Database.Local.LocalDatabase>;

namespace BriraLio.Domain.UseCases
{
    public class LogoutAllUsersUseCase : UseCase<Task>
    {
        private readonly ApiRepository apiRepository;
        private readonly DatabaseRepository localDatabaseRepository;

        public LogoutAllUsersUseCase(ApiRepository apiRepository, DatabaseRepository localDatabaseRepository)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        /// <summary>
        /// Completes when the database call finishes; its errors are not caught here and reach the
        /// caller.
        /// </summary>
        public override async Task Use()
        {
            await localDatabaseRepository.GetResource().GetUserDAO().LogoutAllUsersAsync();
        }
    }
}
