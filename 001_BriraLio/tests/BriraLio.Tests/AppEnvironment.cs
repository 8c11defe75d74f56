using BriraLio.Host;
using BriraLio.Presentation.Views;
using BriraLio.Server;
using Microsoft.AspNetCore.Builder;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using Xamarin.Forms;
using Xunit;

namespace BriraLio.Tests
{
    /// <summary>
    /// One server stand-in on a free loopback port, a data folder and the app started by the Host as
    /// the program starts it; shared by the tests of the "App" collection, which run one by one.
    /// </summary>
    public sealed class AppEnvironment
    {
        public static readonly AppEnvironment Instance = new AppEnvironment();

        public WebApplication Server { get; }
        public string DataFolder { get; }
        public HostSession Session { get; }

        private AppEnvironment()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "briralio-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("BRIRALIO_DATA", DataFolder);
            Server = CardServer.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("BRIRALIO_SERVER", CardServer.AddressOf(Server) + CardServer.API_PATH);
            Session = Program.Start();
        }

        /// <summary>
        /// Shows the splash page again with no popup open, as a new start of the program does, and
        /// returns the screen it leads to.
        /// </summary>
        public string Restart()
        {
            Session.UiThread.Invoke(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(false);
                Session.Application.MainPage = new NavigationPage(new SplashPage());
            });
            Session.WaitUntilSettled();
            return Session.Render();
        }
    }

    [CollectionDefinition("App", DisableParallelization = true)]
    public sealed class AppCollection
    {
    }
}
