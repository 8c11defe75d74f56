using BriraLio.Domain.UseCases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace BriraLio.Tests
{
    [Collection("App")]
    public class UseCaseTests
    {
        public static Dictionary<string, object> AnnaForm() => new Dictionary<string, object>
        {
            { "FirstName", "Anna" }, { "LastName", "Kowalska" }, { "Pesel", "85041212344" }, { "DateOfBirth", new DateTime(1985, 4, 12) }, { "MifareUsed", 0 },
        };

        public static async Task<Data.Database.Local.Entities.User> LoginAnnaByForm()
        {
            _ = AppEnvironment.Instance;
            await new UseCaseFactory().ClearDatabaseUseCase(true).Use();
            await new UseCaseFactory().LoginUserUseCase(AnnaForm(), null).Use();
            return await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
        }

        [Fact]
        public async Task LoginByFormStoresUserWithCardAndTokenAndPullsMessages()
        {
            var user = await LoginAnnaByForm();

            Assert.Equal("000123", user.Card.CardNumber);
            Assert.False(string.IsNullOrEmpty(user.Token.Value));
            Assert.NotEmpty(await RepositoryOf().GetMessageDAO().QueryAsync(message => message.UserId == user.Id && message.SentByGov));
        }

        private static Data.Database.Local.LocalDatabase RepositoryOf() => Domain.Repositories.RepositoryFactory.GetInstance().GetLocalDatabase().GetResource();
    }
}
