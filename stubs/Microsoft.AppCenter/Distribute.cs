// Stand-in for the Microsoft.AppCenter.Distribute package (not served here): no updates are offered.
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Distribute
{
    /// <summary>
    /// The in-app update service; only its switch.
    /// </summary>
    public static class Distribute
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.CompletedTask;
        }
    }
}
