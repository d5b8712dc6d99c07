using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Takes and releases the edit lock of the record the arguments name (Id, LockOwner, LockType).</summary>
    public interface IMetadataLockService
    {
        OperationResult<bool> Lock(ExecuteOperationArgs operationArgs);

        OperationResult Release(ExecuteOperationArgs operationArgs);
    }
}
