namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>How the data named in a change notification changed.</summary>
    public enum DataChangeType
    {
        Create,
        Add,
        Added,
        Update,
        Updated,
        Delete,
        Deleted,
        AddOrUpdate,
        Remove,
        Reset,
        Recalculate
    }
}
