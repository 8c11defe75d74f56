// Stands in for the Android head's IAppInfoService: the installed app's package name, version and build number.
using BriraLio.Domain.Services;

namespace BriraLio.Host
{
    /// <summary>
    /// Fixed values, as a build of the Android head would carry in its manifest.
    /// </summary>
    public sealed class AppInfoService : IAppInfoService
    {
        public const string AppId = "pl.cityservices.briralio";

        public string GetAppID()
        {
            return AppId;
        }

        public string GetAppVersionNumber()
        {
            return "1.0.0";
        }

        public string GetAppBuildNumber()
        {
            return "1";
        }
    }
}
