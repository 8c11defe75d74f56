/*
 * Renews the logged-in user's API token by logging in again with the stored credentials. The
 * response is then passed to TokenResponseProcessUseCase and the new token value is persisted.
 * Null is returned when no user with a token is stored or when the login call throws or returns
 * nothing. Otherwise the method returns the same Token entity it loaded, updated in place.
 */
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Builders;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class TokenRefreshUseCase : UseCase<Task<Data.Database.Local.Entities.Token>>
    {
        private readonly Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public TokenRefreshUseCase(
            Repository<Data.API.BriraLioAPI.BriraLioAPI> apiRepository,
            Repository<LocalDatabase> localDatabaseRepository
        )
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<Data.Database.Local.Entities.Token> Use()
        {
            User loggedUser = await localDatabaseRepository
                .GetResource()
                .GetUserDAO()
                .FindLoginUser();

            // The null-conditional chain treats a missing user, a missing token and a missing
            // token value the same way.
            if (null == loggedUser?.Token?.Value)
            {
                return null;
            }

            Token dbToken = loggedUser.Token;
            Data.API.BriraLioAPI.Args.LoginUserArgs.ILoginUserArgs userCredentials = LoginUserArgsBuilder.Create().BuildFrom(loggedUser.LoginCredential);
            TokenResponse tokenResponse;

            try
            {
                tokenResponse = await apiRepository
                    .GetResource()
                    .LoginUser(userCredentials);
            }
            catch (Exception)
            {
                // Every exception from the login call is swallowed and handled like a null
                // response, so callers only ever see a null token, never the error.
                tokenResponse = null;
            }

            if (null == tokenResponse)
            {
                return null;
            }

            UseCaseFactory useCaseFactory = new UseCaseFactory();

            // Subscriptions and preferences are updated from the response before the token is
            // saved. If this step throws, the stored token keeps its old value and UpdatedAt.
            await useCaseFactory
                .TokenResponseProcessUseCase(tokenResponse)
                .Use();

            dbToken.Value = tokenResponse.Token;
            // UpdatedAt is recorded in local time, not UTC.
            dbToken.UpdatedAt = DateTime.Now;

            await localDatabaseRepository
                .GetResource()
                .GetTokenDAO()
                .UpdateAsync(dbToken);

            return dbToken;
        }
    }
}
