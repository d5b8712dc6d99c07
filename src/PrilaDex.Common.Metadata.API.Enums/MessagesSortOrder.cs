namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>How validation messages are ordered when shown.</summary>
    public enum MessagesSortOrder
    {
        None,
        XPath,
        /// <summary>Newest first.</summary>
        ByDateDescending,
        /// <summary>In the order the DTO declares its fields.</summary>
        PropertiesDeclOrder,
        Desc = ByDateDescending
    }
}
