// Stand-in of the classifieds server: an ad template of seed.json.
using System.Collections.Generic;

namespace DorviraApi
{
    public class SeedAdTemplate
    {
        public string CategoryId { get; set; }
        public string Title { get; set; }
        public long? Price { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Parameter id to value id (select) or text.
        /// </summary>
        public Dictionary<string, string> Params { get; set; }

        /// <summary>
        /// The server builds no parameters summary for these ads; the client lists the parameters itself.
        /// </summary>
        public bool NoSummary { get; set; }
    }
}
