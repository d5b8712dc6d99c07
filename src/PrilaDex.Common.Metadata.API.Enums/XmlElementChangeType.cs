namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>How an element differs between two versions of form data.</summary>
    public enum XmlElementChangeType
    {
        New,
        Added,
        Addition,
        Changed,
        Modification,
        Updated,
        Deleted,
        Delete = Deleted,
        Removed,
        Missing
    }
}
