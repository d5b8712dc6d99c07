/*
 * Exposes one non-CRUD data operation, "Validation", on the root-joined ReplaceDocumentPosition
 * path. GetOperations advertises it and GetOperation looks it up by name. ExecuteOperation sends
 * it to a check that builds the DTO from the arguments, adds errors, and returns the factory's
 * result.
 */
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Validates the new position number when a document position is moved
    /// </summary>
    public class ReplaceDocumentPositionDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ReplaceDocumentPositionDataOperationService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Delegates entirely to Result.CanExecute; no condition of its own.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs) => Result.CanExecute(operationArgs);

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "Validation")
            {
                return ExecuteValidate(operationArgs);
            }

            // Any other operation name succeeds without doing anything.
            return Result.Ok(operationArgs);
        }

        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            var replacePosition = metadataDTOFactory.Create<ReplaceDocumentPosition>(operationArgs, true);
            // The valid range is 1 to MaxPositionNumber inclusive. Example: with a maximum of 5, 0
            // gets the first error, 6 gets the second, and 5 passes. The two checks are
            // independent.
            if (replacePosition.NewPositionNumber.Value < 1)
                replacePosition.AddError(BaseDocumentMessages.PositionNumberCanNotBeSmallerThanOne);
            if (replacePosition.NewPositionNumber.Value > replacePosition.MaxPositionNumber.Value)
                replacePosition.AddError(BaseDocumentMessages.OutOfTheListPositionNumber); 

            // Errors live on the DTO, so the returned result is built from it.
            return metadataDTOFactory.GetResult(replacePosition, operationArgs);
        }


        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names return null before the list is searched.
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Recomputed on every access, and the GetOperations array is rebuilt on every call.
        /// </summary>
        private static string replacePositionXPath => "ReplaceDocumentPosition".JoinWithRoot();

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new DataOperation[]
            {
                new DataOperation(replacePositionXPath, "Validation", null)
            };
        }
    }
}
