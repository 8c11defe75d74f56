/*
 * Carries a Mifare card number and a line ID, both as strings, with the token; either one is
 * omitted from the JSON when it is null.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class SendBusRideRecordingMemberArgs : TokenArgs
    {
        [JsonProperty("MifareNumber")]
        public string MifareNumber { get; set; }

        [JsonProperty("Line_ID")]
        public string Line_ID { get; set; }

        public SendBusRideRecordingMemberArgs(string token, string mifareNumber, string lineId) : base(token)
        {
            this.MifareNumber = mifareNumber;
            this.Line_ID = lineId;
        }
    }
}
