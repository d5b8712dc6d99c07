using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.LockService.Interfaces.Enums;

namespace PrilaDex.OnlineLicencing.SQL.ApplicationLayer.Adapters
{
    /// <summary>Hands the licence configuration's locks to the program's lock service as exclusive locks.</summary>
    public class LockServiceAdapter : PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces.ILockService
    {
        private readonly PrilaDex.LockService.Interfaces.ILockService lockService;

        public LockServiceAdapter(PrilaDex.LockService.Interfaces.ILockService lockService)
        {
            this.lockService = lockService;
        }

        public bool Lock(string resourceId) => lockService.Lock(new Lock { ResourceId = resourceId, LockMode = LockMode.Exclusive });

        public void Release(string resourceId) => lockService.Release(new Lock { ResourceId = resourceId, LockMode = LockMode.Exclusive });
    }
}
