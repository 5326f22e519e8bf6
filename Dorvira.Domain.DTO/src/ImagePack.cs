using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class ImagePack
    {
        /// <summary>
        /// The 640x480 image; the smaller sizes are made from it by swapping its "/WxH/" path segment.
        /// </summary>
        [JsonProperty(PropertyName = "bigImageUri")]
        public string BigImageUri { get; set; }
    }
}
