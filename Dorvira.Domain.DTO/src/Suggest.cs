/*
 * Serializes a query string and its list of result strings as JSON under the keys "query" and
 * "result".
 */
using System.Collections.Generic;
using Dorvira.Domain.DTO;
using Dorvira.Core;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
        [JsonObject]
        public class Suggest
        {
         
        [JsonProperty(PropertyName = "query")]
        public string Query
        {
            get;
            set;
        }
        /// <summary>
        /// Null unless assigned or deserialized, since no empty list is created by default.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public List<string> Result
        {
            get;
            set;
        }
        }
}
