/*
 * Reduction data access that adds one lookup taking a params list of ids and returning a List.
 */
using BriraLio.Data.Database.Local.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface IReductionDAO : IDAO<Reduction>
    {
        Task<List<Reduction>> FindAllWithId(params int[] ids);
    }
}
