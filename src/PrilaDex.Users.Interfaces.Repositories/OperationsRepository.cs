using System;
using PrilaDex.Users.Interfaces.DTO;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.Users.Interfaces.Repositories
{
    /// <summary>
    /// The operations that the company database defines (FEKOperations), found by their Guid or
    /// by their shortcut ("HMF2254").
    /// </summary>
    public class OperationsRepository : IOperationsRepository
    {
        public OperationId GetOperation(OperationId operationId)
        {
            IOperation operation;
            CResult.Verify(Guid.TryParse(operationId.Id, out Guid guid)
                ? FEKOperations.GetOperation(new CIdentifier(guid), out operation)
                : FEKOperations.GetOperation(operationId.Id, out operation));
            return operation == null ? null : operationId;
        }
    }
}
