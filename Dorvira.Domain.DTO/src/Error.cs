using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class Error
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Messages by field; under "params" each message's Key is a parameter id. May be null.
        /// </summary>
        [JsonProperty(PropertyName = "messages")]
        public IDictionary<string, ErrorMessageCollection> Messages { get; set; }
    }
}
