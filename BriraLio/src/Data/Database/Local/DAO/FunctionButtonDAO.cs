/*
 * Data access for FunctionButton rows that inherits BaseDAO and changes only GetAllAsync, which
 * returns buttons sorted by their Order value.
 */
using BriraLio.Data.Database.Local.Entities;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class FunctionButtonDAO : BaseDAO<FunctionButton>, IFunctionButtonDAO
    {
        public FunctionButtonDAO(string databasePath) : base(databasePath)
        {
        }

        public override async Task<IEnumerable<FunctionButton>> GetAllAsync()
        {
            IEnumerable<FunctionButton> functionButtons;
            using (var databaseContext = new LocalDatabaseContext(_databasePath))
            {
                // Sorting is done in the database, ascending by Order; buttons that share an Order
                // value come back in no fixed order.
                functionButtons = await databaseContext.FunctionButtons.OrderBy(functionButton => functionButton.Order).ToListAsync();
            }
            return functionButtons;
        }
    }
}
