// Stands in for the Android head (MainActivity): starts the app with its database in the data folder and lets standard input play the user.
using System;
using System.IO;
using Xamarin.Essentials;

namespace BriraLio.Host
{
    /// <summary>
    /// `dotnet run --project stubs/Host`: prints the screen, then reads commands (HostSession.Help)
    /// from standard input until quit or its end, printing the screen after each.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// briralio.db in the data folder: BRIRALIO_DATA, else ~/.briralio (FileSystem.AppDataDirectory).
        /// </summary>
        public static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, "briralio.db");

        public static int Main(string[] args)
        {
            using (HostSession session = Start())
            {
                Console.WriteLine(session.Render());
                string line;
                while (!session.HasQuit && (line = Console.ReadLine()) != null)
                {
                    if (Console.IsInputRedirected)
                    {
                        Console.WriteLine("> " + line);
                    }
                    string screen = session.Execute(line);
                    if (!session.HasQuit || screen != "")
                    {
                        Console.WriteLine(screen);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Sets up Forms, the phone's screen size in dp and the documents folder (on Android the
        /// app's own files folder; here the data folder, which .NET on Linux reads from
        /// XDG_DOCUMENTS_DIR) as the Android head does, then creates and starts the app.
        /// </summary>
        public static HostSession Start()
        {
            FormsSetup.Init();
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FileSystem.AppDataDirectory);
            App.ScreenWidthDPI = FormsSetup.ScreenWidth;
            App.ScreenHeightDPI = FormsSetup.ScreenHeight;
            App.ScreenMinSizeDPI = Math.Min(FormsSetup.ScreenWidth, FormsSetup.ScreenHeight);
            return new HostSession(() => new App(DatabasePath));
        }
    }
}
