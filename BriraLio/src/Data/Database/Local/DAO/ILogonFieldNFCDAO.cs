/*
 * Data access for stored NFC logon fields, through the generic DAO.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public interface ILogonFieldNFCDAO : IDAO<LogonFieldNFC>
    {
    }
}
