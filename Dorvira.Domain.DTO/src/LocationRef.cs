/*
 * A named location entry of LookupRefs; its Id is a string while its ParentId is a nullable int.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class LocationRef : IIdentity
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "parentId")]
        public int? ParentId { get; set; }
    }
}
