// Stand-in for the Xamarin.Essentials package (its device calls throw here): permissions, all granted.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The answer to a permission request.
    /// </summary>
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    /// <summary>
    /// Runtime permissions; every request is granted.
    /// </summary>
    public static class Permissions
    {
        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        /// <summary>
        /// A permission the app can ask for.
        /// </summary>
        public abstract class BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }
    }
}
