/*
 * Data access for LogonFieldNFC rows; all of its operations are the inherited BaseDAO ones.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class LogonFieldNFCDAO : BaseDAO<LogonFieldNFC>, ILogonFieldNFCDAO
    {
        public LogonFieldNFCDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
