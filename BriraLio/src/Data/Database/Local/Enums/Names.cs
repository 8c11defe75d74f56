/*
 * Names of personal and card data fields: first and last name, identity number, birth date and
 * three card identifiers.
 */
namespace BriraLio.Data.Database.Local.Enums
{
    public enum Names
    {
        FirstName,
        LastName,
        Pesel,
        DateOfBirth,
        CardNumber,
        MifareNumber,
        BarCode
    }
}
