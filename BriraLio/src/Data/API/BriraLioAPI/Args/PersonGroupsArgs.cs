/*
 * Asks for the person groups of one type; the token comes from TokenArgs, and PersonGroupType_ID
 * is a non-nullable int, so it is always written, 0 included.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class PersonGroupsArgs : TokenArgs
    {
        [JsonProperty("PersonGroupType_ID")]
        public int PersonGroupType_ID { get; set; }

        public PersonGroupsArgs(string token, int personGroupTypeId) : base(token)
        {
            this.PersonGroupType_ID = personGroupTypeId;
        }
    }
}
