/*
 * Read-only lock entry holding the owner id, a resource type from Tables, the resource id and the
 * lock mode.
 */
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;

namespace PrilaDex.Handel.Interfaces.DTO.DbLocks
{
    public interface IAppLock
    {
        int OwnerId { get; }
        Tables ResourceType { get; }
        int ResourceId { get; }
        LockModes LockMode { get; }
    }
}
