using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>The engine's entry point: runs an operation through every service that declares it for the path.</summary>
    public interface IMainDataOperationsService : IDataOperationsService
    {
        void AbortOperation(ExecuteOperationArgs operationArgs, OperationResult operationResult);
    }
}
