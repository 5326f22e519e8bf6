using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdsPage
    {
        /// <summary>
        /// Total number of ads matching the request; null when unknown.
        /// </summary>
        [JsonProperty(PropertyName = "count")]
        public int? Count { get; set; }

        [JsonProperty(PropertyName = "timeStamp")]
        public int TimeStamp { get; set; }

        /// <summary>
        /// Must not be null: an empty page sends an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "ads")]
        public List<Ad> Ads { get; set; }

        [JsonProperty(PropertyName = "refs")]
        public LookupRefs Refs { get; set; }
    }
}
