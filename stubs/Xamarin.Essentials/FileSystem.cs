// Stand-in for the Xamarin.Essentials package (its device calls throw here): the app data folder.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Where the app keeps its files.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The folder named by BRIRALIO_DATA, else ~/.briralio; created when missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                string directory = Environment.GetEnvironmentVariable("BRIRALIO_DATA");
                if (string.IsNullOrEmpty(directory))
                {
                    directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".briralio");
                }
                Directory.CreateDirectory(directory);
                return directory;
            }
        }
    }
}
