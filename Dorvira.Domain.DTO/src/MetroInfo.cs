/*
 * Json.NET model of a metro station with an id, a name and coordinates; unlike Metro, it does not
 * implement IIdentity.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class MetroInfo
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "coordinates")]
        public GeoPoint Coordinates { get; set; }
    }
}
