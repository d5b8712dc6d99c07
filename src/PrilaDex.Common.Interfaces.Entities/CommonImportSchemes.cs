namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>
    /// A user's saved scheme of an import: which imported field goes to which field of the card, kept
    /// as XML under a name, per user and kind of import.
    /// </summary>
    public class CommonImportSchemes
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public short SchemeType { get; set; }

        public string SchemeName { get; set; }

        public string Xml { get; set; }
    }
}
