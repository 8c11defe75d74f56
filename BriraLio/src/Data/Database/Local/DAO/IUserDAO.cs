/*
 * User data access that adds login-state queries. It can log out every user, find the logged-in
 * user, find a user by credential or any user except one, and count users.
 */
using BriraLio.Data.Database.Local.Entities;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface IUserDAO : IDAO<User>
    {
        Task LogoutAllUsersAsync();
        Task<User> FindLoginUser();
        Task<User> FindUser(string loginCredential);
        Task<User> FindUserAny(int? exceptUserID);
        Task<int> CountAsync();
        int Count();
    }
}
