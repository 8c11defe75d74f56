/*
 * Canvas coordinates at which a card field is drawn.
 */
namespace BriraLio.Domain.Handlers.Generators.Card.Models
{
    public sealed class Position
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
