/*
 * Gives access to the card layout through one getter returning a Configuration model.
 */
using BriraLio.Data.Configurations.Card.Models;

namespace BriraLio.Data.Configurations.Card
{
    public interface ICardConfiguration
    {
        Configuration GetConfiguration();
    }
}
