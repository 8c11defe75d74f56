using BriraLio.Domain.Repositories;
using BriraLio.Server;
using Microsoft.AspNetCore.Builder;
using System;
using System.IO;
using Xunit;

namespace BriraLio.Tests
{
    /// <summary>
    /// One server stand-in on a free loopback port, a data folder and the app's repositories, as
    /// the program joins them; shared by the tests of the "App" collection, which run one by one.
    /// </summary>
    public sealed class AppEnvironment
    {
        public static readonly AppEnvironment Instance = new AppEnvironment();

        public WebApplication Server { get; }
        public string DataFolder { get; }

        private AppEnvironment()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "briralio-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("BRIRALIO_DATA", DataFolder);
            Server = CardServer.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("BRIRALIO_SERVER", CardServer.AddressOf(Server) + CardServer.API_PATH);
            BriraLio.Host.FormsSetup.Init();
            RepositoryFactory.Init(Path.Combine(DataFolder, "briralio.db"), "Configurations\\image_configutation.json");
        }
    }

    [CollectionDefinition("App", DisableParallelization = true)]
    public sealed class AppCollection
    {
    }
}
