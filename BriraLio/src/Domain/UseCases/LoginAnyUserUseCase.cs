/*
 * Switches the login to another local user. It calls LogoutAllUsersAsync, then asks FindUserAny
 * for a user while passing the excluded user's id. It sets IsLogged on the found user, saves it,
 * and runs UpdateUserUseCase on it. When no user is found, nothing is logged back in after the
 * logout call.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases.Base;
using System.Threading.Tasks;

namespace BriraLio.Domain.UseCases
{
    public class LoginAnyUserUseCase : UseCase<Task>
    {
        private readonly Repository<BriraLioAPI> apiRepository;
        private readonly Repository<LocalDatabase> localDatabaseRepository;
        /// <summary>
        /// Optional user to skip when choosing the next one. When null, a null id is passed to
        /// FindUserAny.
        /// </summary>
        private readonly User localExceptUser;

        public LoginAnyUserUseCase(
            Repository<BriraLioAPI> apiRepository, 
            Repository<LocalDatabase> localDatabaseRepository,
            User exceptUser = null)
        {
            this.apiRepository = apiRepository;
            this.localDatabaseRepository = localDatabaseRepository;
            localExceptUser = exceptUser;
        }

        public override async Task Use()
        {
            UseCaseFactory useCaseFactory = new UseCaseFactory();
            // The logout runs before the lookup, so it takes effect even when no replacement user
            // exists.
            await localDatabaseRepository
                 .GetResource()
                 .GetUserDAO()
                 .LogoutAllUsersAsync();

            var user = await localDatabaseRepository
                .GetResource()
                .GetUserDAO()
                .FindUserAny(localExceptUser?.Id);

            if (user != null)
            {
                user.IsLogged = true;

                await localDatabaseRepository.GetResource().GetUserDAO().UpdateAsync(user);

                // UpdateUserUseCase receives the user only after its logged flag has been
                // persisted.
                await useCaseFactory.UpdateUserUseCase(user).Use();
            }
        }
    }
}
