/*
 * Reports the app's identifier, version number and build number as strings.
 */
namespace BriraLio.Domain.Services
{
    public interface IAppInfoService
    {
        string GetAppID();
        string GetAppVersionNumber();
        string GetAppBuildNumber();
    }
}
