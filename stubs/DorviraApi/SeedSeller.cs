// Stand-in of the classifieds server: a seller of seed.json.
namespace DorviraApi
{
    public class SeedSeller
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Postfix { get; set; }
        public bool Company { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
