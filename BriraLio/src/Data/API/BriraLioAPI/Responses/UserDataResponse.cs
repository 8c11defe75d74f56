/*
 * Deserializes the user's profile: identity data, contact data, a residence address and a separate
 * mailing address, the user's card, and the assigned reductions. Every text field is a string, so
 * identifiers such as Pesel or NIP keep any leading zeros. Dates go through
 * DateTimeFormatConverter with the date-only pattern. Card and Reductions stay null when the JSON
 * lacks them.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;
using BriraLio.Data.API.BriraLioAPI.Formats;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getUserInfo w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class UserDataResponse
    {
        /// <summary>
        /// The user's own ID, separate from Card.Id.
        /// </summary>
        [JsonProperty("ID")]
        public int Id { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("Pesel")]
        public string Pesel { get; set; }

        /// <summary>
        /// Nullable, so a missing birth date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("DateOfBirth")]
        [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
        public DateTime? DateOfBirth { get; set; }
        
        [JsonProperty("NIP")]
        public string NIP { get; set; }

        [JsonProperty("PhoneNo")]
        public string PhoneNo { get; set; }

        [JsonProperty("MobilePhoneNo")]
        public string MobilePhoneNo { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Address")]
        public string Address { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("Place")]
        public string Place { get; set; }

        /// <summary>
        /// The Mail* fields are read from their own keys and are not filled from Address, ZipCode
        /// or Place when they are absent.
        /// </summary>
        [JsonProperty("MailAddress")]
        public string MailAddress { get; set; }

        [JsonProperty("MailZipCode")]
        public string MailZipCode { get; set; }

        [JsonProperty("MailPlace")]
        public string MailPlace { get; set; }

        /// <summary>
        /// Null when the JSON has no Card object, so check for null before reading its members.
        /// </summary>
        [JsonProperty("Card")]
        public CardData Card { get; set; }

        [JsonProperty("Reductions")]
        public List<Reduction> Reductions { get; set; }

        /// <summary>
        /// Informacje o karcie użytkownika
        /// </summary>
        public sealed class CardData
        {
            [JsonProperty("ID")]
            public int Id { get; set; }

            /// <summary>
            /// A string here, while LoginUserArgs sends MifareNumber as a long, so moving the value
            /// between them needs parsing or formatting.
            /// </summary>
            [JsonProperty("MifareNumber")]
            public string MifareNumber { get; set; }

            [JsonProperty("BarCode")]
            public string BarCode { get; set; }
            
            [JsonProperty("QRCode")]
            public string QRCode { get; set; }

            [JsonProperty("CardNumber")]
            public string CardNumber { get; set; }

            [JsonProperty("DeliveryDate")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? DeliveryDate { get; set; }
            
            /// <summary>
            /// Both card dates are given the date-only pattern.
            /// </summary>
            [JsonProperty("ValidToDate")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? ValidToDate { get; set; }
            
            [JsonProperty("KindFromReduction")]
            public string KindFromReduction { get; set; }
        }

        /// <summary>
        /// Aktualnie przydzielona zniżka przez urząd
        /// </summary>
        public sealed class Reduction
        {
            /// <summary>
            /// Holds only an ID and a validity window; the name, description and value are in
            /// ConfigResponse.Reduction.
            /// </summary>
            [JsonProperty("ID")]
            public int Id { get; set; }

            [JsonProperty("ValidFrom")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? ValidFrom { get; set; }
            
            [JsonProperty("ValidTo")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? ValidTo { get; set; }
        }
    }
}
