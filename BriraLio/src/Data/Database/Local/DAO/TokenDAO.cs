/*
 * Token data access for the local database file, with all behaviour inherited from BaseDAO.
 */
using BriraLio.Data.Database.Local.Entities;
using Microsoft.EntityFrameworkCore;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class TokenDAO: BaseDAO<Token>, ITokenDAO { public TokenDAO(string databasePath): base(databasePath){} }
}
