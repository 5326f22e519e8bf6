/*
 * Seller shown on an ad: id, name, title and postfix.
 */
namespace Dorvira.DomainEntities
{
    public class Seller
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public string Postfix { get; set; }
        public string Id { get; set; }
    }
}
