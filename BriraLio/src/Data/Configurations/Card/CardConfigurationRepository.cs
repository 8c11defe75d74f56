/*
 * Repository that builds one CardConfiguration from the resource path and validators at
 * construction. GetResource hands out that same instance, so every caller shares it.
 */
using BriraLio.Data.Base;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Validators;

namespace BriraLio.Data.Configurations.Card
{
    public sealed class CardConfigurationRepository : Repository<CardConfiguration>
    {
        private readonly CardConfiguration cardConfiguration;

        public CardConfigurationRepository(string cardConfigurationResourcePath, params IValidator<Models.Configuration>[] validators)
        {
            this.cardConfiguration = new CardConfiguration(cardConfigurationResourcePath, validators);
        }

        public override CardConfiguration GetResource()
        {
            return this.cardConfiguration;
        }
    }
}
