using PrilaDex.LockService.Interfaces.DTO;

namespace PrilaDex.LockService.Interfaces
{
    /// <summary>
    /// Takes and releases locks on resources shared by the users of the company.
    /// </summary>
    public interface ILockService
    {
        /// <summary>True when the lock was taken; false when another holder keeps it.</summary>
        bool Lock(Lock resourceLock);

        void Release(Lock resourceLock);
    }
}
