/*
 * Requests one picture by its ID alongside the inherited token; PictureId is a plain int, so it is
 * serialized even when it is 0.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class PictureArgs : TokenArgs
    {
        [JsonProperty("PictureID")]
        public int PictureId { get; set; }

        public PictureArgs(string token, int pictureId) : base(token)
        {
            this.PictureId = pictureId;
        }
    }
}
