/*
 * Describes the font of a card text field in JSON. A null size, attribute list or color is left
 * out when serialized, attributes are read and written as enum names, and a missing isverticaltext
 * reads as false.
 */
using BriraLio.Data.Configurations.Card.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace BriraLio.Data.Configurations.Card.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class Font
    {
        [JsonProperty("size")]
        public int? Size { get; set; }

        [JsonProperty("attributes", ItemConverterType = typeof(StringEnumConverter))]
        public List<FontAttribute> Attributes { get; set; }

        [JsonProperty("color")]
        public string Color { get; set; }

        [JsonProperty("isverticaltext")]
        public bool IsVerticalText { get; set; }
    }
}
