/*
 * Carries a token, a Mifare card number and a search string for a bus-ride request; because null
 * items are ignored, a null MifareNumber or Search is dropped from the JSON instead of being
 * written as null.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class BusRideRecordingArgs : TokenArgs
    {
        [JsonProperty("MifareNumber")]
        public string MifareNumber { get; set; }

        [JsonProperty("Search")]
        public string Search { get; set; }

        public BusRideRecordingArgs(string token, string mifareNumber, string search) : base(token)
        {
            this.MifareNumber = mifareNumber;
            this.Search = search;
        }
    }
}
