namespace PrilaDex.Common.Business.Interfaces.Tags.DTO
{
    /// <summary>
    /// A tag (marker) that records of one owner can carry.
    /// </summary>
    public class Tag
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Shortcut { get; set; }

        public bool IsActive { get; set; }
    }
}
