// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A tag element of one of the tag groups (TagOwner).
    /// </summary>
    public class Tag
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public TagOwner OwnedBy { get; set; }
    }
}
