/*
 * Places an image on a card from JSON. Position and value must be present or reading fails, value
 * is written as an enum name, and width and height are optional.
 */
using BriraLio.Data.Configurations.Card.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BriraLio.Data.Configurations.Card.Models
{
    public class ImageField
    {
        [JsonProperty("position", Required = Required.Always)]
        public Position Position { get; set; }

        [JsonProperty("width")]
        public int? Width { get; set; }

        [JsonProperty("height")]
        public int? Height { get; set; }

        [JsonProperty("value", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ImageFieldType Value { get; set; }
    }
}
