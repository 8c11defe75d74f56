/*
 * Data access for stored logon fields, through the shared generic DAO.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface ILogonFieldDAO : IDAO<LogonField>
    {
    }
}
