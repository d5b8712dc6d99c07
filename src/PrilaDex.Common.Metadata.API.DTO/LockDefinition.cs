namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// One database record lock named in an operation result ("#LockedResources"): the lock owner, the lock
    /// (resource) type - the table number of the record - and the record's id.
    /// </summary>
    public class LockDefinition
    {
        public int LockOwner { get; set; }

        public int LockType { get; set; }

        public int RecordId { get; set; }
    }
}
