namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>Locks the licence configuration of a database while it is changed.</summary>
    public interface ILockService
    {
        /// <summary>True when the lock was taken; false when another user holds it.</summary>
        bool Lock(string resourceId);

        void Release(string resourceId);
    }
}
