/*
 * Adds per-user message queries on top of BaseDAO, keyed on Message.UserId. Each method opens and
 * disposes its own LocalDatabaseContext, some with using and some with an equivalent try/finally.
 * Oldest and newest are decided by Id, not by DateSent, while age-based deletion uses DateSent.
 * DeleteOld and UpdateRangeAsync save one message at a time.
 */
using BriraLio.Data.Database.Local.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class MessageDAO : BaseDAO<Message>, IMessageDAO
    {
        public MessageDAO(string databasePath) : base(databasePath)
        {
        }

        public async Task<IEnumerable<Message>> GetAllByMessageTypeAsc(int messageTypeId, int userId)
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                // The await stays inside the using block, so the context lives until the filtered,
                // Id-sorted list is built.
                return await databaseContext.Messages
                    .Where(message => message.MessageType == messageTypeId && message.UserId == userId)
                    .OrderBy(message => message.Id)
                    .ToListAsync();
            }
        }

        public async Task<int> GetMessageCount(int userId)
        {
            var databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                return await databaseContext.Messages
                    .CountAsync(message => message.UserId == userId);
            }
            finally { if (databaseContext is not null) databaseContext.Dispose(); }
        }

        public async Task<int> GetMessageCountByMessageType(Func<Message, bool> predicate)
        {
            // The Func predicate can test any Message property; it runs in memory over every
            // message loaded from the table, on a thread-pool thread.
            return await Task.Run(() =>
            {
                var messagesCount = 0;
                using (var databaseContext = new LocalDatabaseContext(_databasePath))
                {
                    messagesCount = databaseContext.Messages.Count(predicate);
                }
                return messagesCount;
            });
        }

        /// <summary>
        /// Sorting by Id descending and taking the last element yields the lowest Id. For Ids 3, 7
        /// and 9 the order is 9, 7, 3, so 3 is returned; the result is null when the user has no
        /// messages.
        /// </summary>
        public async Task<Message> GetOldest(int userId)
        {
            var databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                return await databaseContext.Messages
                    .Where(message => message.UserId == userId)
                    .OrderByDescending(message => message.Id)
                    .LastOrDefaultAsync();
            }
            finally { if (databaseContext is not null) databaseContext.Dispose(); }
        }

        /// <summary>
        /// Ascending order plus the last element gives the highest Id, so for Ids 3, 7 and 9 this
        /// returns 9.
        /// </summary>
        public async Task<Message> GetNewest(int userId)
        {
            var databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                return await databaseContext.Messages
                    .Where(message => message.UserId == userId)
                    .OrderBy(message => message.Id)
                    .LastOrDefaultAsync();
            }
            finally { if (databaseContext is not null) databaseContext.Dispose(); }
        }

        /// <summary>
        /// Deletes messages of all users sent at or before now minus maxMessageAge days; example:
        /// 30 keeps only the last 30 days.
        /// </summary>
        public async Task DeleteOld(int maxMessageAge)
        {
            // The cutoff uses local time; with maxMessageAge 30, a message sent 31 days ago is
            // deleted and one sent 29 days ago is kept.
            var lastLeaveDate = DateTime.Now.AddDays(-maxMessageAge);
            var databaseContext = new LocalDatabaseContext(_databasePath);
            IEnumerable<Message> recordsToDelete;
            try
            {
                // A null DateSent is replaced by the cutoff itself, which compares equal, so
                // messages without a send date are always deleted.
                recordsToDelete = await databaseContext.Messages
                    .Where(message => DateTime.Compare(message.DateSent ?? lastLeaveDate, lastLeaveDate) <= 0)
                    .ToListAsync();

                foreach (var messageToDelete in recordsToDelete)
                {
                    databaseContext.Entry(messageToDelete).State = EntityState.Deleted;
                    databaseContext.Messages.Remove(messageToDelete);
                    // SaveChangesAsync runs inside the loop, so each deletion is committed on its
                    // own; a failure part way leaves the earlier ones deleted.
                    await databaseContext.SaveChangesAsync();
                }
            }
            finally { if (databaseContext is not null) databaseContext.Dispose(); }
        }

        public async Task UpdateRangeAsync(IEnumerable<Message> messagesList)
        {
            var databaseContext = new LocalDatabaseContext(_databasePath);
            try
            {
                if (messagesList.Count() > 0)
                {
                    foreach (var messageRemote in messagesList)
                    {
                        // Only messages whose Id already exists are updated; an Id with no stored
                        // row is skipped, not inserted.
                        var dbMessage = await databaseContext.Messages.Where(m => m.Id == messageRemote.Id).FirstOrDefaultAsync();

                        if (dbMessage is not null)
                        {
                            // SetValues copies the incoming object's property values onto the
                            // tracked row, matched by property name, and the change is saved per
                            // message.
                            databaseContext.Entry(dbMessage).CurrentValues.SetValues(messageRemote);
                            databaseContext.Entry(dbMessage).State = EntityState.Modified;
                            databaseContext.Messages.Update(dbMessage);
                            await databaseContext.SaveChangesAsync();
                        }
                    }
                }
            }
            finally { if (databaseContext is not null) databaseContext.Dispose(); }
        }
    }
}
