namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>Which items of its collections the form sent with the data.</summary>
    public enum DataTransferMode
    {
        /// <summary>All items: an item of the record that is not in the data was removed.</summary>
        Full,
        All = Full,
        /// <summary>Only the items that changed, each with its modification status.</summary>
        ChangedPositions
    }
}
