using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace BriraLio.Tests
{
    [Collection("App")]
    public class HostTests
    {
        [Fact]
        public async Task RegistrationByTheFormReachesTheHomePage()
        {
            var session = AppEnvironment.Instance.Session;
            await new Domain.UseCases.UseCaseFactory().ClearDatabaseUseCase(true).Use();
            session.Execute("resume");

            foreach (var command in new[] { "tap 1", "tap 2", "type 1 Anna", "type 2 Kowalska", "type 3 85041212344", "type 14 1985-04-12" })
                session.Execute(command);
            var screen = session.Execute("tap 15");

            Assert.Contains("== HomePage", screen);
            Assert.Contains("Wiadomości", screen);
        }

        [Fact]
        public async Task WithNoServerTheWelcomePageShowsTheNoConnectionAlert()
        {
            var session = AppEnvironment.Instance.Session;
            await new Domain.UseCases.UseCaseFactory().ClearDatabaseUseCase(true).Use();
            AppEnvironment.Instance.Restart();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var deadAddress = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/mobileapp/api/003";
            listener.Stop();
            var serverAddress = Environment.GetEnvironmentVariable("BRIRALIO_SERVER");
            Environment.SetEnvironmentVariable("BRIRALIO_SERVER", deadAddress);
            try
            {
                var screen = session.Execute("tap 1");

                Assert.Contains("Brak dostępu do Internetu!", screen);
                session.Execute("tap 1");
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIRALIO_SERVER", serverAddress);
            }
        }
    }
}
