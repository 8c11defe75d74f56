/*
 * Sends a group-type ID together with a PersonGroups string for a membership request; the ID is
 * always written, and a null PersonGroups is left out of the JSON.
 */
using BriraLio.Data.API.BriraLioAPI.Responses;

using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class PersonGroupsMemberArgs : TokenArgs
    {
        [JsonProperty("PersonGroupType_ID")]
        public int PersonGroupType_ID { get; set; }

        [JsonProperty("PersonGroups")]
        public string PersonGroups { get; set; }

        public PersonGroupsMemberArgs(string token, int personGroupTypeId, string personGroups) : base(token)
        {
            this.PersonGroupType_ID = personGroupTypeId;
            this.PersonGroups = personGroups;
        }
    }
}
