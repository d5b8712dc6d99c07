namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>How the data named in a change notification changed.</summary>
    public enum DataChangeType
    {
        Added,
        Updated,
        Deleted,
        Update,
        AddOrUpdate,
        Remove,
        Reset,
        Recalculate
    }
}
