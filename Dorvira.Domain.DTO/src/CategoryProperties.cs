/*
 * Json.NET model that pairs a category's search settings with its new-ad settings, both typed in
 * the DorviraProperties namespace.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class CategoryProperties
    {
        [JsonProperty(PropertyName = "searchProperties")]
        public DorviraProperties.SearchProperties SearchProperties { get; set; }

        [JsonProperty(PropertyName = "addProperties")]
        public DorviraProperties.NewAdProperties AddProperties { get; set; }
    }
}
