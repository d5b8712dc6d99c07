/*
 * Passes each Lock's resource id and mode to one SqlLockManager, so every lock this service takes
 * lives in that manager's database session and its set of held names.
 */
using PrilaDex.LockService.Infrastructure.DAL;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;

namespace PrilaDex.LockService.ApplicationLayer
{
    /// <summary>The lock service over the SQL Server application locks of the company database.</summary>
    public class SqlLockService : ILockService
    {
        private readonly SqlLockManager lockManager;

        public SqlLockService(SqlLockManager lockManager)
        {
            this.lockManager = lockManager;
        }

        /// <summary>
        /// Returns false at once when another session holds the resource, because the manager asks
        /// with a zero timeout.
        /// </summary>
        public bool Lock(Lock resourceLock) => lockManager.AcquireLock(resourceLock.ResourceId, resourceLock.LockMode);

        public void Release(Lock resourceLock) => lockManager.ReleaseLock(resourceLock.ResourceId);
    }
}
