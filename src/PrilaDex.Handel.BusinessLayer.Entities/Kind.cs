// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A document kind, read with its code as both shortcut and title.
    /// </summary>
    public class Kind
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Title { get; set; }
        public short Type { get; set; }
        public int KindID { get; set; }
        public int Subtype { get; set; }
    }
}
