/*
 * Kinds of picture placed on the card image: the user photo or one of two badges.
 */
namespace BriraLio.Data.Configurations.Card.Enums
{
    public enum ImageFieldType
    {
        USER_PICTURE,
        FAMILY_PLUS_BADGE,
        SENIOR_BADGE
    }
}
