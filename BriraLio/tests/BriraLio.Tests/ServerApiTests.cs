/*
 * Calls the server API directly through the repository's Refit client. A form login yields a token
 * that opens the user's info with a card, a login whose last name doesn't match is refused with a
 * JSON error body, and a sent message comes back in the message list.
 */
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Builders;
using BriraLio.Data.API.BriraLioAPI.Responses;
using BriraLio.Domain.Repositories;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BriraLio.Tests
{
    [Collection("App")]
    public class ServerApiTests
    {
        /// <summary>
        /// The same form data with a chosen last name; only the last name differs between the
        /// accepted login and the refused one.
        /// </summary>
        private static Dictionary<string, object> FormCredential(string lastName) => new Dictionary<string, object>
        {
            { "FirstName", "Anna" }, { "LastName", lastName }, { "Pesel", "85041212344" }, { "DateOfBirth", new DateTime(1985, 4, 12) }, { "MifareUsed", 0 },
        };

        private static Data.API.BriraLioAPI.BriraLioAPI Api()
        {
            // The value is discarded; reading it only makes sure the environment exists before the
            // repository is asked for the API.
            _ = AppEnvironment.Instance;
            return RepositoryFactory.GetInstance().GetBriraLioAPIRepository().GetResource();
        }

        [Fact]
        public async Task LoginWithFormDataGivesTokenForThatUsersCard()
        {
            var token = await Api().LoginUser(LoginUserArgsBuilder.Create().BuildFrom(FormCredential("Kowalska")));
            var user = await Api().GetUserInfo(new UserInfoArgs(token.Token));

            Assert.Equal(("Anna", "Kowalska"), (user.FirstName, user.LastName));
            Assert.False(string.IsNullOrEmpty(user.Card.CardNumber));
        }

        [Fact]
        public async Task WrongLoginDataIsRefusedWithErrorCode8()
        {
            // Refit raises ApiException for the refused call, and its Content holds the error
            // body, which is read here as an ErrorStatusResponse.
            var exception = await Assert.ThrowsAsync<ApiException>(() => Api().LoginUser(LoginUserArgsBuilder.Create().BuildFrom(FormCredential("Nowak"))));
            var error = JsonConvert.DeserializeObject<ErrorStatusResponse>(exception.Content);

            Assert.Equal((8, 400), (error.APIErrorCode, error.HttpErrorCode));
        }

        [Fact]
        public async Task SentMessageComesBackFromGetMessages()
        {
            var token = (await Api().LoginUser(LoginUserArgsBuilder.Create().BuildFrom(FormCredential("Kowalska")))).Token;
            // A fresh GUID in the text lets Single find exactly this message even when earlier
            // runs have sent others.
            var content = "Test " + Guid.NewGuid();

            await Api().SendMessage(new SendMessageArgs(token, 4, content));
            var messages = await Api().GetMessages(new MessageArgs(token, 0, true, 4));

            var sent = messages.Messages.Single(message => message.Content == content);
            Assert.Equal((4, 0), (sent.MessageType, sent.SentByGov));
        }
    }
}
