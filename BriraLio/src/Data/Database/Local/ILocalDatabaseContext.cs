/*
 * Entity Framework Core tables of the local database, exposed as DbSets. They hold users and
 * tokens, reductions, message types, logon and form field definitions, function buttons, cards and
 * card usage history. Each set has a setter, so it can be assigned as well as read.
 */
using BriraLio.Data.Database.Local.Entities;
using Microsoft.EntityFrameworkCore;

namespace BriraLio.Data.Database.Local
{
    public interface ILocalDatabaseContext
    {
        DbSet<User> Users { get; set; }
        DbSet<Token> Tokens { get; set; }
        DbSet<Reduction> Reductions { get; set; }
        DbSet<MessageType> MessageTypes { get; set; }
        DbSet<LogonFieldNFC> LogonFieldNFCs { get; set; }
        DbSet<LogonField> LogonFields { get; set; }
        DbSet<FormField> FormFields { get; set; }
        DbSet<FunctionButton> FunctionButtons { get; set; }
        DbSet<Card> Cards { get; set; }
        DbSet<CardUsageHistory> CardUsageHistories { get; set; }
    }
}
