namespace PrilaDex.App.Interfaces.Transactions
{
    /// <summary>
    /// A lock that a transaction takes on the records it changes.
    /// </summary>
    public interface ILockBase
    {
        void LockBase();
    }
}
