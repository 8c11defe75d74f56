/*
 * Integer x and y coordinates; reading the JSON fails if either one is missing.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.Configurations.Card.Models
{
    public class Position
    {
        [JsonProperty("x", Required = Required.Always)]
        public int X { get; set; }

        [JsonProperty("y", Required = Required.Always)]
        public int Y { get; set; }
    }
}
