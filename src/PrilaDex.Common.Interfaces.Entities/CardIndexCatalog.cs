namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// A catalog (folder) of a card index: its name and the catalog it lies in (none for a top one).
    /// </summary>
    public class CardIndexCatalog
    {
        public int Id { get; set; }

        public int? ParentId { get; set; }

        public string Name { get; set; }
    }
}
