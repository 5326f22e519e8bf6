// Stand-in of the classifieds server: a registered e-mail of seed.json.
namespace DorviraApi
{
    public class SeedUser
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
    }
}
