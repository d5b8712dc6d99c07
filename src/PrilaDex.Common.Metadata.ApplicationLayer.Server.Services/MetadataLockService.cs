/*
 * Locks and releases records by running the Lock and Unlock operations through the main data
 * operations service, each time on a copy of the caller's arguments.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Locks through the Lock and Unlock operations of the record's data path.</summary>
    public class MetadataLockService : IMetadataLockService
    {
        private readonly IMainDataOperationsService dataOperationsService;

        public MetadataLockService(IMainDataOperationsService dataOperationsService)
        {
            this.dataOperationsService = dataOperationsService;
        }

        public OperationResult<bool> Lock(ExecuteOperationArgs operationArgs)
        {
            var result = Run(operationArgs, Operations.Lock);
            // The lock counts as taken only when the operation succeeded and also reported
            // CanExecute. All its messages are carried over to the boolean result.
            var locked = new OperationResult<bool>(operationArgs, result.Success && result.CanExecute);
            locked.Messages.AddRange(result.Messages);
            return locked;
        }

        public OperationResult Release(ExecuteOperationArgs operationArgs)
        {
            return Run(operationArgs, Operations.Unlock);
        }

        private OperationResult Run(ExecuteOperationArgs operationArgs, string operationName)
        {
            // Working on a clone leaves the caller's OperationName unchanged.
            var args = operationArgs.Clone();
            args.OperationName = operationName;
            return dataOperationsService.ExecuteOperation(args);
        }
    }
}
