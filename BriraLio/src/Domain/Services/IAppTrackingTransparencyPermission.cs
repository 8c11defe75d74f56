/*
 * Checks and requests the tracking permission. The request reports the resulting
 * Xamarin.Essentials status through a callback rather than a return value.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BriraLio.Domain.Services
{
    public interface IAppTrackingTransparencyPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task RequestAsync(Action<PermissionStatus> completion);
    }
}
