namespace Dorvira.Domain.DTO
{
    /// <summary>
    /// An item known by its Id alone; storages and the refs mapper set and read nothing else.
    /// </summary>
    public interface IIdentity
    {
        string Id { get; set; }
    }
}
