/*
 * Json.NET model of one ad's full details, with each property bound to its camelCase JSON key by a
 * JsonProperty attribute. Besides the ad's own fields, it carries the int keys LocationId and
 * MetroId and a LookupRefs table that those keys point into. It also holds nested objects for
 * images, parameters, price, seller and view stats.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdDetails
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty(PropertyName = "createDate")]
        public DateTime CreateDate { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "isTitleGenerated")]
        public bool IsTitleGenerated { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "phoneOnly")]
        public bool PhoneOnly { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        /// <summary>
        /// This resolves to the Domain.DTO GeoPoint with Latitude and Longitude, not the
        /// PhoneServices GeoPoint with Lat and Long.
        /// </summary>
        [JsonProperty(PropertyName = "coordinates")]
        public GeoPoint Coordinates { get; set; }

        /// <summary>
        /// Key into Refs.Locations.
        /// </summary>
        [JsonProperty(PropertyName = "locationId")]
        public int LocationId { get; set; }

        /// <summary>
        /// A LocationRef object kept next to the LocationId key; nothing in this class keeps the
        /// two in step.
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public LocationRef Location { get; set; }

        /// <summary>
        /// Key into Refs.Metro, when the ad has a metro station.
        /// </summary>
        [JsonProperty(PropertyName = "metroId")]
        public int? MetroId { get; set; }

        /// <summary>
        /// Stays null when the ad has no metro, the same as MetroId.
        /// </summary>
        [JsonProperty(PropertyName = "metro")]
        public Metro Metro { get; set; }

        /// <summary>
        /// Stays null when the JSON leaves it out, because no list is created by default here,
        /// unlike in LookupRefs.
        /// </summary>
        [JsonProperty(PropertyName = "images")]
        public List<ImagePack> Images { get; set; }

        [JsonProperty(PropertyName = "params")]
        public ParametersInfo Params { get; set; }

        [JsonProperty(PropertyName = "price")]
        public Price Price { get; set; }

        [JsonProperty(PropertyName = "seller")]
        public Seller Seller { get; set; }

        /// <summary>
        /// Required: the mapper reads Stats.Views without a null check.
        /// </summary>
        [JsonProperty(PropertyName = "stats")]
        public AdStats Stats { get; set; }

        [JsonProperty(PropertyName = "refs")]
        public LookupRefs Refs { get; set; }
    }
}
