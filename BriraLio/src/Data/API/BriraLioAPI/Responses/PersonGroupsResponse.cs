using System.Collections.Generic;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getPersonGroups i setPersonGroupsMember w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class PersonGroupsResponse
    {
        /// <summary>
        /// Lower-case key, unlike the capitalised keys in other responses.
        /// </summary>
        [JsonProperty("personGroups")]
        public List<PersonGroup> PersonGroups { get; set; } = null;

        /// <summary>
        /// Grupa oraz zadeklarowanie przynależności użytkownika do tej grupy
        /// </summary>
        public sealed class PersonGroup
        {
            [JsonProperty("PersonGroup_ID")]
            public int PersonGroupId { get; set; }

            [JsonProperty("PersonGroup_Name")]
            public string PersonGroupName { get; set; } = null;

            [JsonProperty("PersonGroup_Description")]
            public string PersonGroupDescription { get; set; } = null;

            /// <summary>
            /// Non-nullable, so an omitted flag reads as not a member.
            /// </summary>
            [JsonProperty("IsMember")]
            public bool IsMember { get; set; }
        }
    }
}
