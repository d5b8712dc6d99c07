// Part of the common dictionaries contract (PrilaDex.Forte.Dictionaries.*) that no part of the first commit
// holds; written from the trade repositories that read countries and provinces through it.

namespace PrilaDex.Forte.Dictionaries.Interfaces.Dto
{
    /// <summary>An element of a common (SSCommon) dictionary as the trade module reads it.</summary>
    public class CmnDictionaryElement
    {
        public int Id { get; set; }

        public bool IsActive { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
