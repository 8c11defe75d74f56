/*
 * Bold and italic text styles used by the card image generator models.
 */
namespace BriraLio.Domain.Handlers.Generators.Card.Models
{
    public enum FontAttribute
    {
        BOLD,
        ITALIC
    }
}
