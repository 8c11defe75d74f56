/*
 * Reads Reduction records from the local database by id, opening a fresh context for each call on
 * a pool thread.
 */
using BriraLio.Data.Database.Local.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class ReductionDAO: BaseDAO<Reduction>, IReductionDAO
    {
        public ReductionDAO(string databasePath) : base(databasePath) { }

        public async Task<List<Reduction>> FindAllWithId(params int[] ids)
        {
            return await Task.Run(async () =>
            {
                List<Reduction> reductions;
                using (var databaseContext = new LocalDatabaseContext(this._databasePath))
                {
                    // An empty table or a null id array gives an empty list. Calling with no
                    // arguments passes an empty array, which reaches the query and matches
                    // nothing.
                    if (!databaseContext.Reductions.Any() || ids == null)
                        return new List<Reduction>(0);
                    reductions = await databaseContext.Reductions.Where(reduction => ids.Contains(reduction.Id)).ToListAsync();
                }
                return reductions;
            });
        }
    }
}
