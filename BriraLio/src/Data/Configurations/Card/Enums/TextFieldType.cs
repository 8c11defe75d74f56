/*
 * Which user or card value a card text field shows: name parts, identity number, card number,
 * validity date or kind.
 */
namespace BriraLio.Data.Configurations.Card.Enums
{
    public enum TextFieldType
    {
        USER_NAME,
        USER_SURNAME,
        USER_FULLNAME,
        USER_PERSONAL_IDENTITY,
        USER_CARD_NUMBER,
        USER_CARD_VALID_TO_DATE,
        USER_CARD_KIND_FROM_REDUCTION
    }
}
