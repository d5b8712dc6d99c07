namespace PrilaDex.Handel.Model.Enums
{
    /// <summary>
    /// Kind of a locked record (the "LockType" parameter of a lock request): a document is locked as 45, the
    /// type that the advance-invoice parameters viewer passes for the same document lock.
    /// </summary>
    public enum RecordLockTypeEnum
    {
        Document = 45
    }
}
