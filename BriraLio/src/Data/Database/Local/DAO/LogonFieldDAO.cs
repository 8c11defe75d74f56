/*
 * Data access for LogonField rows, inheriting every operation from BaseDAO.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class LogonFieldDAO : BaseDAO<LogonField>, ILogonFieldDAO
    {
        public LogonFieldDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
