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
    }
}
