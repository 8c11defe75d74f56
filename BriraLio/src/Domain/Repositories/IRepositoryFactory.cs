/*
 * Supplies the three repositories the domain uses, each wrapping a concrete data source: the local
 * database, the remote API and the card configuration.
 */
using BriraLio.Data.API.BriraLioAPI;
using BriraLio.Data.Base;
using BriraLio.Data.Configurations.Card;
using BriraLio.Data.Database.Local;

namespace BriraLio.Domain.Repositories
{
    public interface IRepositoryFactory
    {
        Repository<LocalDatabase> GetLocalDatabase();
        Repository<BriraLioAPI> GetBriraLioAPIRepository();
        Repository<CardConfiguration> GetCardConfigurationRepository();
    }
}
