namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>A country of the program's dictionary: its name and its code (PL, DE ...).</summary>
    public class Country
    {
        public string Name { get; set; }
        public string Shortcut { get; set; }
    }
}
