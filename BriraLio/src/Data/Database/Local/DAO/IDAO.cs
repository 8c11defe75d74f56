/*
 * Generic asynchronous data access for local entities: fetch all or by integer id, add one or
 * many, update, remove by id, by entity or all, and filter by predicate. T must be a class
 * implementing IBaseEntity with a parameterless constructor.
 */
using BriraLio.Data.Database.Local.Entities;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface IDAO<T> where T : class, IBaseEntity, new()
    {
        Task<IEnumerable<T>> GetAllAsync();
        Task<T> GetByIdAsync(int id);
        Task AddAsync(T t);
        Task AddRangeAsync(IEnumerable<T> ts);
        Task UpdateAsync(T t);
        Task RemoveAsync(int id);
        Task RemoveAsync(T t);
        Task RemoveAllAsync();
        Task<IEnumerable<T>> QueryAsync(Func<T, bool> predicate);
    }
}
