/*
 * Generic base for the local data-access classes. Each operation opens its own
 * LocalDatabaseContext on the stored path and works on the set that GetDBSetByType<T> returns. It
 * saves if the operation changes data, then disposes the context before returning. No tracking
 * survives between calls, so returned entities are detached and passed-in ones are attached for
 * one call only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BriraLio.Data.Database.Local.Entities;
using Microsoft.EntityFrameworkCore;

namespace BriraLio.Data.Database.Local.DAO
{
    public abstract class BaseDAO<T> : IDAO<T> where T : class, IBaseEntity, new()
    {
        /// <summary>
        /// This is the only state a DAO keeps; each call builds a new context from it.
        /// </summary>
        protected readonly string _databasePath;

        protected BaseDAO(string databasePath)
        {
            _databasePath = databasePath;
        }

        /// <summary>
        /// SaveChangesAsync runs before the context is disposed, so the insert is written at once;
        /// for a store-generated key, EF Core writes the new Id back into t.
        /// </summary>
        public virtual async Task AddAsync(T t)
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                await databaseContext.GetDBSetByType<T>().AddAsync(t);
                await databaseContext.SaveChangesAsync();
            }
        }

        public virtual async Task AddRangeAsync(IEnumerable<T> ts)
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                await databaseContext.GetDBSetByType<T>().AddRangeAsync(ts);
                await databaseContext.SaveChangesAsync();
            }
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync()
        {
            IEnumerable<T> ts;
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                // ToListAsync materializes the rows inside the using block, so the list outlives
                // the context.
                ts = await databaseContext.GetDBSetByType<T>().ToListAsync();
            }
            return ts;
        }
        public virtual async Task<T> GetByIdAsync(int id)
        {
            T t;
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                // FindAsync looks the key up in a fresh context, so it always queries the database
                // and yields null when no row has that Id.
                t = await databaseContext.GetDBSetByType<T>().FindAsync(id);
            }
            return t;
        }

        /// <summary>
        /// Method gets data from database exactly matches to predicate.
        /// </summary>
        /// <param name="predicate">
        /// Delegate method of type Func T,bool. Pass as lambda method. 
        /// Example: 
        ///     var data = _bookDatabase.QueryAsync(n => n.Date == DateTime.Now.Date).Result;
        /// Returns all matched data based on Predicate.
        /// </param>
        /// <returns>
        /// Returns all matched data based on Predicate.
        /// </returns>
        public virtual async Task<IEnumerable<T>> QueryAsync(Func<T, bool> predicate)
        {
            // The predicate is a Func, not an Expression, so Where runs in memory: every row of
            // the table is read and filtered on the client, on a thread-pool thread via Task.Run.
            return await Task.Run(() =>
            {
                IEnumerable<T> ts;
                using (var databaseContext = new LocalDatabaseContext(_databasePath))
                {
                    ts = databaseContext.GetDBSetByType<T>().Where(predicate).ToList();
                }
                return ts;
            });
        }

        public virtual async Task RemoveAllAsync()
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                var dbSet = databaseContext.GetDBSetByType<T>();
                // RemoveRange(dbSet) enumerates the set, loading every row and marking each one
                // deleted; a single SaveChangesAsync then removes them all.
                dbSet.RemoveRange(dbSet);
                await databaseContext.SaveChangesAsync();
            }
        }

        public virtual async Task RemoveAsync(int id)
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                var dbSet = databaseContext.GetDBSetByType<T>();
                var data = await dbSet.FindAsync(id);
                dbSet.Remove(data);
                await databaseContext.SaveChangesAsync();
            }
        }

        public virtual async Task RemoveAsync(T t)
        {
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                databaseContext.GetDBSetByType<T>().Remove(t);
                await databaseContext.SaveChangesAsync();
            }
        }

        public virtual async Task UpdateAsync(T t)
        {

            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                // The detached t is attached as Modified, so every mapped column is written,
                // matched on its key; Update keeps that state until the save.
                databaseContext.Entry(t).State = EntityState.Modified;
                databaseContext.Update(t);
                await databaseContext.SaveChangesAsync();
            }

        }
    }
}
