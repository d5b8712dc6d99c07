using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations
{
    /// <summary>Runs the record operations of any data path, outside a form, through the services the engine has for that path.</summary>
    public class GenericDataOperationsService
    {
        private readonly IMainDataOperationsService dataOperationsService;

        public GenericDataOperationsService(IMainDataOperationsService dataOperationsService)
        {
            this.dataOperationsService = dataOperationsService;
        }

        /// <summary>Reads the record of the data path (parameter Id); the result's data is the record's form data.</summary>
        public OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            operationArgs.OperationName = CRUDOperations.Read;
            return dataOperationsService.ExecuteOperation(operationArgs);
        }
    }
}
