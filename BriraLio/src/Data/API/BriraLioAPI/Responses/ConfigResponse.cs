/*
 * Receives the app's configuration as one JSON object: display flags and numeric settings, two
 * lists of login field names, message types with their form fields, function buttons, reductions
 * with validity dates, and a public key string. Json.NET fills each property by its JsonProperty
 * name. Any list or string absent from the JSON stays null, so readers must check for null before
 * iterating. Nested classes model each list entry.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;
using BriraLio.Data.API.BriraLioAPI.Formats;

using System.ComponentModel;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getConfig w postaci modelu w C#
    /// </summary>
    public sealed class ConfigResponse
    {
        /// <summary>
        /// Backing field for ReductionsValidityVisible; null means the flag was not sent, which
        /// callers can tell apart from false.
        /// </summary>
        private bool? reductionsValidityVisible;

        [JsonProperty("ReductionsValidityVisible")]
        public bool? ReductionsValidityVisible { get => reductionsValidityVisible; set => reductionsValidityVisible = value; }

        /// <summary>
        /// A plain int, so a missing key leaves it at 0; the DefaultValue attribute names the same
        /// value.
        /// </summary>
        [JsonProperty("MaxMessageAge")]
        [DefaultValue(default(int))]
        public int MaxMessageAge { get; set; }

        /// <summary>
        /// Same handling as MaxMessageAge: an absent key means 0.
        /// </summary>
        [JsonProperty("RideRegisterDelay")]
        [DefaultValue(default(int))]
        public int RideRegisterDelay { get; set; }

        /// <summary>
        /// Two separate field lists: LogonFieldsNFC is read from its own key and is not merged with
        /// LogonFields.
        /// </summary>
        [JsonProperty("LogonFields")]
        public List<LogonField> LogonFields { get; set; } = null;

        [JsonProperty("LogonFieldsNFC")]
        public List<LogonField> LogonFieldsNFC { get; set; } = null;

        [JsonProperty("MessageTypes")]
        public List<MessageType> MessageTypes { get; set; } = null;

        [JsonProperty("FunctionButtons")]
        public List<FunctionButton> FunctionButtons { get; set; } = null;

        [JsonProperty("Reductions")]
        public List<Reduction> Reductions { get; set; } = null;

        [JsonProperty("PublicKey")]
        public string PublicKey { get; set; } = null;

        /// <summary>
        /// Wymagane dane od użytkownika związane z logowaniem
        /// </summary>
        public sealed class LogonField
        {
            [JsonProperty("Name")]
            public string Name { get; set; } = null;
        }

        /// <summary>
        /// Dostępne zakładki - główne opcje
        /// </summary>
        public sealed class MessageType
        {
            [JsonProperty("ID")]
            public int Id { get; set; }

            [JsonProperty("Name")]
            public string Name { get; set; } = null;

            [JsonProperty("Description")]
            public string Description { get; set; } = null;

            /// <summary>
            /// Nullable, so a message type without OnlyForGov gives null rather than false.
            /// </summary>
            [JsonProperty("OnlyForGov")]
            public bool? OnlyForGov { get; set; }

            /// <summary>
            /// Uses the same JSON key as the PersonGroupType_ID sent by PersonGroupsArgs and
            /// PersonGroupsMemberArgs.
            /// </summary>
            [JsonProperty("PersonGroupType_ID")]
            public int? PersonGroupType_ID { get; set; }

            [JsonProperty("FormFields")]
            public List<FormField> FormFields { get; set; } = null;

            /// <summary>
            /// Wymagane dane od użytkownika podczas wysyłania wiadomości
            /// </summary>
            public sealed class FormField
            {
                [JsonProperty("Type")]
                public int? Type { get; set; }

                [JsonProperty("Name")]
                public string Name { get; set; } = null;
            }
        }

        /// <summary>
        /// Dostępne zakładki - przyciski z opcjami aplikacji
        /// </summary>
        public sealed class FunctionButton
        {
            /// <summary>
            /// A long, unlike the int IDs of message types and reductions.
            /// </summary>
            [JsonProperty("ID")]
            public long Id { get; set; }

            [JsonProperty("Name")]
            public string Name { get; set; } = null;

            /// <summary>
            /// Kind and Order default to 0 when their keys are missing.
            /// </summary>
            [JsonProperty("Kind")]
            public int Kind { get; set; } = 0;

            [JsonProperty("Link")]
            public string Link { get; set; }

            /// <summary>
            /// Nullable, so a button whose JSON has no ParentID gets null, not 0.
            /// </summary>
            [JsonProperty("ParentID")]
            public long? ParentID { get; set; }

            [JsonProperty("Order")]
            public int Order { get; set; } = 0;
        }

        /// <summary>
        /// Dostępne zniżki
        /// </summary>
        public sealed class Reduction
        {
            [JsonProperty("ID")]
            public int Id { get; set; }

            /// <summary>
            /// Nullable, unlike FunctionButton.Order, which falls back to 0.
            /// </summary>
            [JsonProperty("OrderNo")]
            public int? OrderNumber { get; set; }

            [JsonProperty("Name")]
            public string Name { get; set; } = null;

            [JsonProperty("Description")]
            public string Description { get; set; } = null;

            /// <summary>
            /// A nullable long, so a missing Value stays null instead of becoming 0.
            /// </summary>
            [JsonProperty("Value")]
            public long? Value { get; set; }

            // Format: YYYY-MM-DD
            [JsonProperty("ValidFrom")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? ValidFrom { get; set; }

            // Format: YYYY-MM-DD
            [JsonProperty("ValidTo")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATE_FORMAT)]
            public DateTime? ValidTo { get; set; }
        }
    }
}
