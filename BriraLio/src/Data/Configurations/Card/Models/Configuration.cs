/*
 * JSON model of a card configuration, holding its text field and image field lists. Json.NET
 * ignores null values for this object's properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriraLio.Data.Configurations.Card.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class Configuration
    {
        [JsonProperty("textFields")]
        public List<TextField> TextFields { get; set; }

        [JsonProperty("imageFields")]
        public List<ImageField> ImageFields { get; set; }
    }
}
