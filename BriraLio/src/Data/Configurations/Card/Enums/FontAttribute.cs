/*
 * Text styles for the card configuration: bold is 0 and italic is 1.
 */
namespace BriraLio.Data.Configurations.Card.Enums
{
    public enum FontAttribute
    {
        BOLD,
        ITALIC
    }
}
