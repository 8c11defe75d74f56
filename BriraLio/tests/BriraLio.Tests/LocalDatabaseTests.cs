/*
 * Exercises the local database on a fresh file for each test. A user is stored with its card,
 * token and reduction ids, read back, updated, then removed together with its card, token and
 * messages. It also checks the logged-in lookup with one and with two stored users, stores message
 * types with their form fields and clears them, and prunes messages by age. Each test opens its
 * own database through NewDatabase, so no stored state passes between tests.
 */
using BriraLio.Data.Database.Local;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Data.Database.Local.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BriraLio.Tests
{
    public class LocalDatabaseTests
    {
        /// <summary>
        /// A GUID-named file in the temp folder gives every call an empty database of its own.
        /// </summary>
        private static LocalDatabase NewDatabase() =>
            new LocalDatabaseRepository(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db")).GetResource();

        /// <summary>
        /// Builds a logged-in user with a token, a card and two reduction ids; the negative id lets
        /// the first test check that the list comes back in order with its sign intact.
        /// </summary>
        private static User NewUser(string credential) => new User
        {
            FirstName = "Anna",
            LastName = "Nowak",
            LoginCredential = credential,
            IsLogged = true,
            UserReductionIds = new List<int> { 64, -3 },
            Token = new Token { Value = "t1", CreatedAt = DateTime.Now },
            Card = new Card { CardNumber = "0001", MifareNumber = "123", ValidToDate = DateTime.Today },
        };

        [Fact]
        public async Task UserIsStoredFoundUpdatedAndRemovedWithItsParts()
        {
            var database = NewDatabase();
            // The credential is a JSON text, and FindUser later looks the user up by that exact
            // same string.
            await database.GetUserDAO().AddAsync(NewUser("{\"Pesel\":\"1\"}"));

            // The found user is expected to come back with its list, card and token filled in, not
            // only its own columns.
            var logged = await database.GetUserDAO().FindLoginUser();
            Assert.Equal(new List<int> { 64, -3 }, logged.UserReductionIds);
            Assert.Equal("0001", logged.Card.CardNumber);
            Assert.Equal("t1", logged.Token.Value);
            // The message points at the user's Id, which lets the removal below be checked against
            // it.
            await database.GetMessageDAO().AddAsync(new Message { Id = 7, UserId = logged.Id, Content = "hi", DateSent = DateTime.Now });

            logged.Token.Value = "t2";
            logged.Card.CardNumber = "0002";
            logged.FirstName = "Ewa";
            // A single update is expected to store the changes made to the user, its token and its
            // card together.
            await database.GetUserDAO().UpdateAsync(logged);
            var updated = await database.GetUserDAO().FindUser("{\"Pesel\":\"1\"}");
            Assert.Equal(("Ewa", "0002", "t2"), (updated.FirstName, updated.Card.CardNumber, updated.Token.Value));

            // After removing only the user, the user, card, token and message tables are all
            // expected to be empty.
            await database.GetUserDAO().RemoveAsync(updated);
            Assert.Equal(0, await database.GetUserDAO().CountAsync());
            Assert.Empty(await database.GetCardDAO().GetAllAsync());
            Assert.Empty(await database.GetTokenDAO().GetAllAsync());
            Assert.Empty(await database.GetMessageDAO().GetAllAsync());
        }

        [Fact]
        public async Task TheOnlyStoredUserCountsAsLoggedButOneOfTwoDoesNot()
        {
            var database = NewDatabase();
            var first = NewUser("a");
            first.IsLogged = false;
            await database.GetUserDAO().AddAsync(first);
            // Neither user is flagged as logged, yet a lone stored user is returned as the login
            // user; once a second unflagged user is stored, the lookup gives null.
            Assert.Equal("a", (await database.GetUserDAO().FindLoginUser()).LoginCredential);

            var second = NewUser("b");
            second.IsLogged = false;
            await database.GetUserDAO().AddAsync(second);
            Assert.Null(await database.GetUserDAO().FindLoginUser());
        }

        [Fact]
        public async Task MessageTypesKeepFormFieldsUntilCleared()
        {
            var database = NewDatabase();
            var messageType = new MessageType { Name = "Zgłoszenie" };
            // The field points back to its message type and the type lists the field, so both
            // sides of the relation are set before adding.
            messageType.FormFields = new List<FormField> { new FormField { Name = "Adres", Type = Types.TEXT, MessageType = messageType } };
            await database.GetMessageTypeDAO().AddAsync(messageType);

            var stored = (await database.GetMessageTypeDAO().GetAllAsync()).Single();
            // Reading the type back is expected to bring its fields with their Type enum.
            Assert.Equal(Types.TEXT, stored.FormFields.Single().Type);

            // ClearDatabaseUseCase removes the message types first, then the form fields.
            await database.GetMessageTypeDAO().RemoveAllAsync();
            // The form fields are cleared by a call of their own after the types, and their table
            // is then expected to be empty.
            await database.GetFormFieldDAO().RemoveAllAsync();
            Assert.Empty(await database.GetFormFieldDAO().GetAllAsync());
        }

        [Fact]
        public async Task DeleteOldRemovesOnlyMessagesPastTheAge()
        {
            var database = NewDatabase();
            await database.GetMessageDAO().AddRangeAsync(new[]
            {
                new Message { Id = 1, DateSent = DateTime.Now.AddDays(-40) },
                new Message { Id = 2, DateSent = DateTime.Now.AddDays(-5) },
            });

            // With messages 40 and 5 days old and an age of 30 days, only the 40-day-old one is
            // past the age, so only id 2 should remain.
            await database.GetMessageDAO().DeleteOld(30);

            Assert.Equal(2, (await database.GetMessageDAO().GetAllAsync()).Single().Id);
        }
    }
}
