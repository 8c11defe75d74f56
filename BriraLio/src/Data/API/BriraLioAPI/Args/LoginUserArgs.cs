/*
 * Models the login body. The constructor takes the user's identity and card data, and
 * GetLoginUserArgs turns the object into a JSON string through the nested ILoginUserArgs contract.
 * LoginUserArgsBuilder implements the same contract, so callers can get login JSON either from
 * this typed model or from a prebuilt string or dictionary.
 */
using System;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;
using BriraLio.Data.API.BriraLioAPI.Formats;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    /// <summary>
    /// Model przemyślany na budowanie jak i dekonstrukcję JSONa wchodzącego w skład ciała funkcji LogonUser
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class LoginUserArgs : LoginUserArgs.ILoginUserArgs
    {
        [JsonProperty("FirstName")]
        public string FirstName { get; private set; }

        [JsonProperty("LastName")]
        public string LastName { get; private set; }

        [JsonProperty("Pesel")]
        public string Pesel { get; private set; }

        // Format: YYYY-MM-DD
        [JsonProperty("DateOfBirth")]
        [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
        public DateTime? DateOfBirth { get; private set; }

        [JsonProperty("BarCode")]
        public string BarCode { get; private set; }

        [JsonProperty("CardNumber")]
        public string CardNumber { get; private set; }

        /// <summary>
        /// A non-nullable long, so it is always written; zero goes out as 0 rather than being
        /// omitted.
        /// </summary>
        [JsonProperty("MifareNumber")]
        public long MifareNumber { get; private set; }

        [JsonProperty("MifareUsed")]
        public int MifareUsed { get; private set; }

        public LoginUserArgs(string firstName, string lastName, string pesel, DateTime? dateOfBirth, string barCode, string cardNumber, long mifareNumber, bool mifareUsed)
        {
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Pesel = pesel;
            this.DateOfBirth = dateOfBirth;
            this.BarCode = barCode;
            this.CardNumber = cardNumber;
            this.MifareNumber = mifareNumber;
            // Stored as 1 or 0 so the JSON carries a number, not true or false.
            this.MifareUsed = mifareUsed ? 1 : 0;
        }

        public string GetLoginUserArgs()
        {
            // Null strings and a null DateOfBirth are left out because of the class-level
            // ItemNullValueHandling. For example, a login with only a card number produces JSON
            // without the name keys.
            return JsonConvert.SerializeObject(this);
        }

        public interface ILoginUserArgs
        {
            string GetLoginUserArgs();
        }
    }
}
