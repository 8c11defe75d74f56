/*
 * Runs the app's use cases against the test server. A form login stores the user with a card and
 * token and pulls messages. A repeated sync adds only new messages and keeps the unread count in
 * Preferences, and marking messages read depends on reaching the server. The card image gets text
 * drawn on the blank front. The login helper gives these tests and the screen tests the same
 * starting state, and RepositoryOf gives the local database for checking what the use cases
 * stored.
 */
using BriraLio.Domain.UseCases;
using BriraLio.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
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

        /// <summary>
        /// Clearing first removes whatever an earlier test stored, so the current login user read
        /// at the end is the one just logged in.
        /// </summary>
        public static async Task<Data.Database.Local.Entities.User> LoginAnnaByForm()
        {
            _ = AppEnvironment.Instance;
            await new UseCaseFactory().ClearDatabaseUseCase(true).Use();
            await new UseCaseFactory().GetInitializeApplicationDataUseCase().Use();
            await new UseCaseFactory().LoginUserUseCase(AnnaForm(), null).Use();
            return await new UseCaseFactory().GetCurrentLoginUserUseCase().Use();
        }

        [Fact]
        public async Task LoginByFormStoresUserWithCardAndTokenAndPullsMessages()
        {
            var user = await LoginAnnaByForm();

            Assert.Equal("000123", user.Card.CardNumber);
            Assert.False(string.IsNullOrEmpty(user.Token.Value));
            // Messages sent by the office are expected right after login, with no separate sync
            // call.
            Assert.NotEmpty(await RepositoryOf().GetMessageDAO().QueryAsync(message => message.UserId == user.Id && message.SentByGov));
        }

        [Fact]
        public async Task SecondSyncAddsOnlyNewMessagesAndCountsUnreadOnes()
        {
            var user = await LoginAnnaByForm();
            var messages = RepositoryOf().GetMessageDAO();
            var before = (await messages.GetAllAsync()).Count();
            // The unread count is kept in Preferences under "type|userId", here type 4 and this
            // user's id; before the sync it should equal the unread office messages of that type
            // stored locally.
            var unreadKey = "4|" + user.Id;
            var unreadBefore = Preferences.Get(unreadKey, 0);
            Assert.Equal((await messages.QueryAsync(message => message.MessageType == 4 && message.SentByGov && message.DateRead == null)).Count(), unreadBefore);

            var api = Domain.Repositories.RepositoryFactory.GetInstance().GetBriraLioAPIRepository().GetResource();
            // The message goes straight through the API, so the local database can learn of it
            // only through the syncs below.
            await api.SendMessage(new Data.API.BriraLioAPI.Args.SendMessageArgs(user.Token.Value, 4, "Dzień dobry"));
            await new UseCaseFactory().UpdateMessagesUseCase().Use();
            await new UseCaseFactory().UpdateMessagesUseCase().Use();

            // Two syncs are expected to add the sent message only once, so the total grows by
            // exactly one, and the stored unread count is expected to stay unchanged.
            Assert.Equal(before + 1, (await messages.GetAllAsync()).Count());
            Assert.Equal(unreadBefore, Preferences.Get(unreadKey, 0));
        }

        [Fact]
        public async Task MessagesAreMarkedReadOnlyWhenTheServerTookTheMarkAndBeforeUseReturns()
        {
            var user = await LoginAnnaByForm();
            var messages = RepositoryOf().GetMessageDAO();
            async Task<IEnumerable<Data.Database.Local.Entities.Message>> OfficeMessages() => await messages.QueryAsync(message => message.MessageType == 4 && message.UserId == user.Id);
            // The other tests count on these being unread on the server.
            var unreadOnServer = CardServer.StoreOf(AppEnvironment.Instance.Server).Seed.Messages.Where(message => message.User == 1 && message.MessageType == 4 && message.DateRead == null).ToList();
            try
            {
                // With the server address pointing nowhere, the use case throws
                // HttpRequestException and the local messages stay unread, so nothing is marked
                // locally unless the server took the mark.
                await AppEnvironment.WithServerAt(AppEnvironment.NoServerAddress(), () => Assert.ThrowsAsync<HttpRequestException>(() => new UseCaseFactory().SendMessagesReadUseCase(4).Use()));
                Assert.Contains(await OfficeMessages(), message => message.DateRead == null);

                // Against the reachable server, the same call is expected to have marked every
                // type-4 message of the user read by the time Use returns.
                await new UseCaseFactory().SendMessagesReadUseCase(4).Use();
                Assert.All(await OfficeMessages(), message => Assert.NotNull(message.DateRead));
            }
            finally
            {
                // Resetting the seed even when an assertion fails keeps the server state that the
                // other tests rely on.
                unreadOnServer.ForEach(message => message.DateRead = null);
            }
        }

        [Fact]
        public async Task CardImageHasTheUsersTextsOnTheBlankFront()
        {
            var user = await LoginAnnaByForm();
            // The same resource path feeds the use case and is decoded below from the App
            // assembly's embedded resources, so both bitmaps start from one image.
            var front = @"Resources\Images\Card\Front\card_front.jpg";

            using var card = await new UseCaseFactory().CardImageGeneratorUseCase(user, front).Use();
            using var blank = SkiaSharp.SKBitmap.Decode(typeof(App).Assembly.GetManifestResourceStream(front));

            // The full name, card number and dates stand in the lower left part of the card.
            var changed = Enumerable.Range(340, 180).Any(y => Enumerable.Range(40, 400).Any(x => card.GetPixel(x, y) != blank.GetPixel(x, y)));
            Assert.True(changed);
            // Drawing must not change the size: the card keeps the blank front's width and height.
            Assert.Equal((blank.Width, blank.Height), (card.Width, card.Height));
        }

        public static Data.Database.Local.LocalDatabase RepositoryOf() => Domain.Repositories.RepositoryFactory.GetInstance().GetLocalDatabase().GetResource();
    }
}
