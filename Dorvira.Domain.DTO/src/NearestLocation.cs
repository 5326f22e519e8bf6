using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class NearestLocation
    {
        [JsonProperty(PropertyName = "location")]
        public CityOrRegion Location { get; set; }

        /// <summary>
        /// Two Locations mean Location is a city and the other entry its region; otherwise Location is a region.
        /// </summary>
        [JsonProperty(PropertyName = "refs")]
        public LookupRefs Refs { get; set; }
    }
}
