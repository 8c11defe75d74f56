/*
 * Holds the single LocalDatabase, a SQLite-backed instance created from the given path, and
 * returns it as the repository's resource.
 */
using BriraLio.Data.Base;

namespace BriraLio.Data.Database.Local
{
    public class LocalDatabaseRepository: Repository<LocalDatabase>
    {
        private LocalDatabase _localDatabase;

        public LocalDatabaseRepository(string databasePath) : base()
        {
            _localDatabase = new EntityFrameworkCoreSqliteLocalDatabase(databasePath);
        }

        public override LocalDatabase GetResource() =>
            _localDatabase;
    }
}
