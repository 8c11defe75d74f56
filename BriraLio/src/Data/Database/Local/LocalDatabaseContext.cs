/*
 * Entity Framework Core context over a SQLite file, with one DbSet per stored entity. The path
 * constructor first repairs databases created before migration tracking existed, then applies
 * pending migrations. It ignores migration errors, so the context is still returned against
 * whatever schema the file has. GetDBSetByType finds the matching set by reflection, so generic
 * code can reach a table knowing only the entity type.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Data.Database.Local.Exceptions;
using Microsoft.EntityFrameworkCore;
using System;
using System.Reflection;

namespace BriraLio.Data.Database.Local
{
    public sealed class LocalDatabaseContext : DbContext, ILocalDatabaseContext
    {
        public DbSet<User> Users { get; set; } = null;
        public DbSet<Token> Tokens { get; set; } = null;
        public DbSet<Reduction> Reductions { get; set; } = null;
        public DbSet<MessageType> MessageTypes { get; set; } = null;
        public DbSet<LogonFieldNFC> LogonFieldNFCs { get; set; } = null;
        public DbSet<LogonField> LogonFields { get; set; } = null;
        public DbSet<FormField> FormFields { get; set; } = null;
        public DbSet<FunctionButton> FunctionButtons { get; set; } = null;
        public DbSet<Card> Cards { get; set; } = null;
        public DbSet<CardUsageHistory> CardUsageHistories { get; set; } = null;
        public DbSet<Image> Images { get; set; } = null;
        public DbSet<Message> Messages { get; set; } = null;

        private readonly string _databasePath = null;

        /// <summary>
        /// The path must be stored before any Database access, because that access runs
        /// OnConfiguring, which builds the connection string from _databasePath.
        /// </summary>
        public LocalDatabaseContext(string databasePath) : base()
        {
            _databasePath = databasePath;

            // The repair must run before Migrate so that an old database is already marked as
            // migrated and its existing tables are not created again.
            RepairOldVersion();

            try
            {
                Database.Migrate();
            }
            catch (Exception)
            {
                //Migration or database not up to date
            }
        }

        /// <summary>
        /// Leaves _databasePath null and skips repair and migration, so OnConfiguring builds the
        /// connection string "Filename=; ".
        /// </summary>
        public LocalDatabaseContext() : base()
        {
        }

        /// <summary>
        /// Scans the public properties and returns the first whose type is exactly DbSet&lt;T&gt;,
        /// for example Cards for T = Card. If no such property exists, it throws
        /// DbSetNotFoundException.
        /// </summary>
        public DbSet<T> GetDBSetByType<T>() where T : class, IBaseEntity, new()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(DbSet<T>))
                {
                    return (DbSet<T>)property.GetValue(this);
                }
            }

            throw new DbSetNotFoundException("Cannot find DbSet in DatabaseContext");
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.EnableDetailedErrors();

            optionsBuilder.UseSqlite("Filename=" + _databasePath + "; ");

            base.OnConfiguring(optionsBuilder);
        }

        /// <summary>
        /// A message type is always read with its form fields, since each call has its own context
        /// and nothing can load them later.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<MessageType>().Navigation(messageType => messageType.FormFields).AutoInclude();
        }

        /// <summary>
        /// Handles a database that already has a Users table but no migration history. It adds a
        /// history row for the first migration so that Migrate treats that migration as applied.
        /// </summary>
        private void RepairOldVersion()
        {
            if (Database.CanConnect())
            {
                Database.OpenConnection();

                bool exists = false;

                try
                {
                    // The table check goes through a temp table because ExecuteSqlRaw returns
                    // only the number of affected rows, not query results.
                    Database.ExecuteSqlRaw(@"
                        CREATE TABLE IF NOT EXISTS ""__tmpUsersExists"" (
                            ""Count"" INT
                        );

                        INSERT INTO ""__tmpUsersExists"" (""Count"")
                            SELECT count(name) FROM sqlite_master WHERE type = 'table' AND name = 'Users';
                    ");

                    // The UPDATE changes only rows whose Count is above zero, so its affected-row
                    // count tells whether Users exists. For example, if Users is present, the
                    // inserted row holds 1, one row is updated, and exists becomes true.
                    exists = Database.ExecuteSqlRaw(@"
                        UPDATE ""__tmpUsersExists"" SET ""Count"" = ""Count"" WHERE ""Count"" > 0;
                        ") > 0;

                    Database.ExecuteSqlRaw(@"
                        DROP TABLE ""__tmpUsersExists"";        
                    ");
                }
                catch
                {
                }

                if (exists)
                {
                    try
                    {
                        // INSERT OR IGNORE keeps this idempotent: if the history row is already
                        // there, nothing changes.
                        Database.ExecuteSqlRaw(@"
                        CREATE TABLE IF NOT EXISTS ""__EFMigrationsHistory"" (
                            ""MigrationId"" TEXT NOT NULL CONSTRAINT ""PK___EFMigrationsHistory"" PRIMARY KEY,
                            ""ProductVersion"" TEXT NOT NULL
                        );

                        INSERT OR IGNORE INTO ""__EFMigrationsHistory"" (""MigrationId"", ""ProductVersion"")
                            VALUES ('20200618122626_Migration0', '2.2.6-servicing-10079');        
                        ");
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
