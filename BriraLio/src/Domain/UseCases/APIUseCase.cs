/*
 * Wraps calls on the injected API repository in thread-pool tasks. Use fetches the configuration
 * and GetToken logs a user in. AddTestUser inserts a user into the local database, which it gets
 * from the repository factory rather than from the injected repository.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public sealed class APIUseCase : UseCase<Task<ConfigResponse>>
    {
        private Repository<BriraLioAPI> repository;

        public APIUseCase(Repository<BriraLioAPI> repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// GetConfiguration API
        /// </summary>
        public override Task<ConfigResponse> Use() {
            return Task.Run(() => this.repository.GetResource().GetConfiguration());
        }
        /// <summary>
        /// GetToken API
        /// </summary>
        public Task<TokenResponse> GetToken() {
            // Every login argument is a literal, so each call sends the same request whatever the
            // app state.
            return Task.Run(() => this.repository.GetResource().LoginUser(new LoginUserArgs(null,null,"00000000000",null,
                null,null,572295706L,

                false)));
        }

        public async void AddTestUser()
        {
            Repository<LocalDatabase> repo = Repositories.RepositoryFactory.GetInstance().GetLocalDatabase();
            await repo.GetResource().GetUserDAO().AddAsync(new Data.Database.Local.Entities.User {
                LastName = "test"
            });
        }
    }
}
