namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>How validation messages are ordered when shown.</summary>
    public enum MessagesSortOrder
    {
        None,
        XPath,
        /// <summary>Newest first.</summary>
        ByDateDescending,
        Desc = ByDateDescending
    }
}
