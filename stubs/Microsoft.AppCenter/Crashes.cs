// Stand-in for the Microsoft.AppCenter.Crashes package (not served here): reported errors go to standard error.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The crash and error reporting service.
    /// </summary>
    public static class Crashes
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the error to standard error; never throws, also not for null.
        /// </summary>
        public static void TrackError(Exception exception)
        {
            try
            {
                Console.Error.WriteLine("Crashes.TrackError: " + (exception == null ? "(null)" : exception.ToString()));
            }
            catch (Exception)
            {
                // Reporting must never break the caller.
            }
        }
    }
}
