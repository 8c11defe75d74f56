// Stand-in for the Xamarin.Essentials package (its device calls throw here): a launcher that prints what it opens.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens addresses in other apps; here it only prints them.
    /// </summary>
    public static class Launcher
    {
        /// <summary>
        /// Prints "Launcher: opening URI" to standard output and reports success.
        /// </summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine("Launcher: opening " + uri);
            return Task.FromResult(true);
        }
    }
}
