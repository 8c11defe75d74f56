using System;

namespace BriraLio.Data.Database.Local.Exceptions
{
    /// <summary>
    /// The database context has no DbSet of the asked entity type.
    /// </summary>
    public sealed class DbSetNotFoundException : Exception
    {
        public DbSetNotFoundException(string message) : base(message)
        {
        }
    }
}
