namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>A dictionary named in a change notification, by its shortcut or its Guid (Guid.Empty when not given).</summary>
    public class Dictionary
    {
        public string Shortcut { get; set; }

        public System.Guid Guid { get; set; }
    }
}
