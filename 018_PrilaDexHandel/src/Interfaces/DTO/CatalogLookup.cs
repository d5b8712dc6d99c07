/*
 * Carries one catalog node: its id, its name and an optional parent id.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class CatalogLookup
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
    }
}
