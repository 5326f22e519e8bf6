using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class Ad
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "createDate")]
        public DateTime CreateDate { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "price")]
        public Price Price { get; set; }

        /// <summary>
        /// Key into the page's Refs.Locations.
        /// </summary>
        [JsonProperty(PropertyName = "locationId")]
        public int LocationId { get; set; }

        /// <summary>
        /// Key into the page's Refs.Metro, when the ad has a metro station.
        /// </summary>
        [JsonProperty(PropertyName = "metroId")]
        public int? MetroId { get; set; }

        [JsonProperty(PropertyName = "location")]
        public LocationRef Location { get; set; }

        [JsonProperty(PropertyName = "metro")]
        public Metro Metro { get; set; }

        [JsonProperty(PropertyName = "images")]
        public AdImageCollection Images { get; set; }

        /// <summary>
        /// An AdStatus name, case ignored; null or empty means the status is unknown.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "services")]
        public List<int> Services { get; set; }

        [JsonProperty(PropertyName = "coordinates")]
        public GeoPoint Coordinates { get; set; }
    }
}
