using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Repositories
{
    /// <summary>
    /// The permission-checked operations that the data defines.
    /// </summary>
    public interface IOperationsRepository
    {
        /// <summary>The operation of the id as the data defines it; null when it is not defined.</summary>
        OperationId GetOperation(OperationId operationId);
    }
}
