/*
 * Reads and writes users of the local database. Each method opens its own LocalDatabaseContext on
 * the stored path and disposes it before returning, so returned users are no longer tracked. Most
 * queries eagerly load each user's Token and Card so that those are filled in on the returned
 * objects. UpdateAsync and RemoveAsync carry changes through to the user's token and card rows,
 * and removal also deletes the user's messages. Both count methods return 0 on any error.
 */
using BriraLio.Data.Database.Local.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class UserDAO : BaseDAO<User>, IUserDAO
    {
        public UserDAO(string databasePath) : base(databasePath) { }
        public override async Task<IEnumerable<User>> GetAllAsync()
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
                return await databaseContext.Users.Include(user => user.Card).Include(user => user.Token).ToListAsync();
        }


        /// <summary>
        /// Gets the user with specified identifier asynchronously.
        /// </summary>
        public override async Task<User> GetByIdAsync(int id)
        {
            // FindAsync loads only the user row, without Token or Card, and gives null when no
            // user has this id.
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
                return await databaseContext.Users.FindAsync(id);
        }

        public override async Task UpdateAsync(User user)
        {
            LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);

            try
            {
                // Single throws unless exactly one stored user has this id. Reading
                // dbUser.Token.Id and dbUser.Card.Id needs the stored user to have both a token
                // and a card.
                var dbUser = databaseContext.Users.Include(x => x.Token).Include(x => x.Card).Single(u => u.Id == user.Id);

                var dbToken = databaseContext.Tokens.Single(t => t.UserId == user.Id && t.Id == dbUser.Token.Id);
                var dbCard = databaseContext.Cards.Single(c => c.UserId == user.Id && c.Id == dbUser.Card.Id);

                if (dbToken != null)
                {
                    // The stored keys are copied onto the incoming token and card so that
                    // SetValues below leaves the rows' keys and user links as they are.
                    user.Token.Id = dbToken.Id;
                    user.Token.UserId = dbToken.UserId;
                }

                if (dbCard != null)
                {
                    user.Card.Id = dbCard.Id;
                    user.Card.UserId = dbCard.UserId;
                }

                if (dbToken != null) databaseContext.Entry(dbToken).CurrentValues.SetValues(user.Token);
                if (dbCard != null) databaseContext.Entry(dbCard).CurrentValues.SetValues(user.Card);
                databaseContext.Entry(dbUser).CurrentValues.SetValues(user);

                // Marking the entries Modified makes SaveChangesAsync write every column of the
                // three rows, not only the columns whose values differ.
                if (dbToken != null) databaseContext.Entry(dbToken).State = EntityState.Modified;
                if (dbCard != null) databaseContext.Entry(dbCard).State = EntityState.Modified;
                databaseContext.Entry(dbUser).State = EntityState.Modified;

                // Update from same object 
                if (dbToken != null) databaseContext.Update(dbToken);
                if (dbCard != null) databaseContext.Update(dbCard);

                await databaseContext.SaveChangesAsync();
            }
            finally
            {
                databaseContext?.Dispose();
            }
        }

        public override async Task RemoveAsync(User user)
        {
            LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);

            try
            {
                var dbUser = databaseContext.Users.Single(u => u.Id == user.Id);
                // The keys come from the incoming user's Token and Card, so the caller must pass a
                // user with both set. Single throws if the stored row is not found.
                var dbToken = databaseContext.Tokens.Single(t => t.UserId == user.Id && t.Id == user.Token.Id);
                var dbCard = databaseContext.Cards.Single(c => c.UserId == user.Id && c.Id == user.Card.Id);

                if (dbToken != null) databaseContext.Entry(dbToken).State = EntityState.Deleted;
                if (dbCard != null) databaseContext.Entry(dbCard).State = EntityState.Deleted;

                if (dbUser != null)
                {
                    databaseContext.Entry(dbUser).State = EntityState.Deleted;
                }

                if (dbToken != null) databaseContext.Tokens.Remove(dbToken);
                if (dbCard != null) databaseContext.Cards.Remove(dbCard);

                if (dbUser != null)
                {
                    // The user's messages are deleted along with the user, in the same save as the
                    // token and card.
                    databaseContext.Messages.RemoveRange(databaseContext.Messages.Where(message => message.UserId == dbUser.Id));
                    databaseContext.Users.Remove(dbUser);
                }

                await databaseContext.SaveChangesAsync();
            }
            finally
            {
                databaseContext?.Dispose();
            }
        }

        public async Task LogoutAllUsersAsync()
        {
            LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                // ForEachAsync loads every user into the tracked context and clears IsLogged, and
                // the save then writes an update for each user.
                await databaseContext.Users.ForEachAsync(user => user.IsLogged = false);
                await databaseContext.SaveChangesAsync();
            }
            finally
            {
                databaseContext?.Dispose();
            }
        }

        public async Task<User> FindLoginUser()
        {
            return await Task.Run(async () =>
            {
                LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);
                try
                {
                    User user = await databaseContext.Users.Include(u => u.Token).Include(u => u.Card).Where(u => u.IsLogged == true).FirstOrDefaultAsync();
                    // When no user is marked as logged in, a sole stored user is returned anyway.
                    // With zero users, or with two or more, the result stays null.
                    if (user == null)
                    {
                        // Count opens a second context of its own. On a read error it gives 0, so
                        // no fallback user is returned.
                        var iCount = Count();
                        if (iCount == 1)
                            user = databaseContext.Users.Include(u => u.Token).Include(u => u.Card).FirstOrDefault();
                    }
                    return user;
                }
                finally
                {
                    databaseContext?.Dispose();
                }
            });

        }

        public async Task<User> FindUser(string loginCredential)
        {
            return await Task.Run(async () =>
            {
                LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);
                try
                {
                    // Matches the credential exactly and returns the first such user, or null when
                    // none matches.
                    return await databaseContext.Users.Include(u => u.Token).Include(u => u.Card).Where(u => u.LoginCredential == loginCredential).FirstOrDefaultAsync();
                }
                finally
                {
                    databaseContext?.Dispose();
                }
            });

        }

        public async Task<User> FindUserAny(int? exceptUserID)
        {
            return await Task.Run(async () =>
            {
                LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);
                try
                {
                    // A null exceptUserID becomes -1, so any user whose id is not -1 qualifies.
                    // With exceptUserID 5, the first user whose id is not 5 is returned, or null
                    // if there is none.
                    return await databaseContext.Users.Include(u => u.Token).Include(u => u.Card).Where(u => u.Id != (exceptUserID.HasValue ? exceptUserID : -1)).FirstOrDefaultAsync();
                }
                finally
                {
                    databaseContext?.Dispose();
                }
            });

        }

        public async Task<int> CountAsync()
        {
            int iCount = 0;
            LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                // Any exception is swallowed and 0 is returned, so 0 means either an empty table
                // or a failed read.
                iCount = await databaseContext.Users.CountAsync();
            }
            catch { }
            finally
            {
                databaseContext?.Dispose();
            }
            return iCount;
        }

        public int Count()
        {
            using (LocalDatabaseContext databaseContext = new LocalDatabaseContext(_databasePath))
            {
                int iCount = 0;
                try
                {
                    // Synchronous twin of CountAsync with the same rule: any error gives 0.
                    iCount = databaseContext.Users.Count();
                }
                catch { }
                return iCount;
            }
        }
    }
}
