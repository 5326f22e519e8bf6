// Stand-in of the classifieds server: a region or city of seed.json.
using Dorvira.Domain.DTO;

namespace DorviraApi
{
    public class SeedLocation
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public GeoPoint Coordinates { get; set; }
    }
}
