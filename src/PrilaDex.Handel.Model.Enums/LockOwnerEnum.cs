namespace PrilaDex.Handel.Model.Enums
{
    /// <summary>
    /// Owner of a record lock (the "LockOwner" parameter of a lock request); the trade program locks as 1,
    /// the owner that its other lock requests pass.
    /// </summary>
    public enum LockOwnerEnum
    {
        SageBiznes = 1
    }
}
