namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>A dictionary named in a change notification, by its shortcut.</summary>
    public class Dictionary
    {
        public string Shortcut { get; set; }
    }
}
