/*
 * Places text on a card from JSON. Position and value are required, with value given as an enum
 * name, while font, width and height are optional and left out of the output when null.
 */
using BriraLio.Data.Configurations.Card.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BriraLio.Data.Configurations.Card.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class TextField
    {
        [JsonProperty("position", Required = Required.Always)]
        public Position Position { get; set; }

        [JsonProperty("font")]
        public Font Font { get; set; }

        [JsonProperty("width")]
        public int? Width { get; set; }

        [JsonProperty("height")]
        public int? Height { get; set; }

        [JsonProperty("value", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public TextFieldType Value { get; set; }
    }
}
