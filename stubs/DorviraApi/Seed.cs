// Stand-in of the classifieds server: the shape of seed.json, the data the server starts with.
using System.Collections.Generic;
using Dorvira.Domain.DTO;
using Dorvira.Domain.DTO.Parameters;

namespace DorviraApi
{
    public class Seed
    {
        public List<Category> Categories { get; set; }

        /// <summary>
        /// Keyed by category id.
        /// </summary>
        public Dictionary<string, List<CategoryParameter>> SearchParameters { get; set; }

        public Dictionary<string, List<CategoryParameter>> AddParameters { get; set; }

        public List<SeedLocation> Locations { get; set; }

        /// <summary>
        /// Stations keyed by the id of their city.
        /// </summary>
        public Dictionary<string, List<MetroInfo>> Metro { get; set; }

        public List<SeedSeller> Sellers { get; set; }

        public List<SeedUser> Users { get; set; }

        public List<string> Streets { get; set; }

        /// <summary>
        /// The ads are made from these, round robin over locations and sellers.
        /// </summary>
        public List<SeedAdTemplate> AdTemplates { get; set; }

        public int AdCount { get; set; }
    }
}
