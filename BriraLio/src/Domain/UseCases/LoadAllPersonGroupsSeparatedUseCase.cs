/*
 * Returns the value saved under the "Groups" preference key, but only after a token refresh
 * produced a token with a value. Otherwise it throws ApplicationException.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Domain.UseCases.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriraLio.Domain.UseCases
{
    public class LoadAllPersonGroupsSeparatedUseCase : UseCase<Task<string>>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;

        public LoadAllPersonGroupsSeparatedUseCase(
            Repository<LocalDatabase> localDatabaseRepository, 
            Repository<BriraLioAPI> apiRepository)
        {
            this.apiRepository = apiRepository; 
            this.localDatabaseRepository = localDatabaseRepository;
        }

        public override async Task<string> Use()
        {
            var activeToken = await new UseCaseFactory()
                .TokenRefreshUseCase()
                .Use();

            // The token is checked even though the return value comes from local preferences.
            // Callers can rely on an exception when no usable token exists.
            if (activeToken == null || activeToken.Value == null)
                throw new ApplicationException();

            // Xamarin.Essentials Preferences returns the supplied default when the key is absent.
            return Preferences.Get("Groups", "");
        }
    }
}
