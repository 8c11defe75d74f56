// Stand-in for the Microsoft.AppCenter.Analytics package (not served here): no analytics are collected.
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// The analytics service; only its switch.
    /// </summary>
    public static class Analytics
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.CompletedTask;
        }
    }
}
