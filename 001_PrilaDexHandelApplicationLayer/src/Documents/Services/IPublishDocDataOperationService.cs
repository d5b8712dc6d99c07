/*
 * Publishes documents or creates sale, issue inventory and foreign-order documents from data
 * operations. Each Execute method and CanExecutePublishDoc return an OperationResult, while
 * CreateSaleDocumentFromForeignOrder returns a bool.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IPublishDocDataOperationService
    {
        OperationResult ExecutePublishDoc(ExecuteOperationArgs operationArgs);

        OperationResult CanExecutePublishDoc(ExecuteOperationArgs operationArgs, BaseDocument doc, bool isInEditmode);

        /// <summary>
        /// By default transformName is null and copyAllPositions is true. The foreign-order
        /// overload uses the same defaults, but ExecuteCreateForeignOrderDocument requires both
        /// arguments.
        /// </summary>
        OperationResult ExecuteCreateSaleDocument(ExecuteOperationArgs operationArgs
            , string transformName = null, bool copyAllPositions = true);

        bool CreateSaleDocumentFromForeignOrder(ForeignOrderDocument doc
            ,string transformName = null, bool copyAllPositions = true);

        OperationResult ExecuteCreateIssueInventoryDocument(ExecuteOperationArgs operationArgs);

        OperationResult ExecuteCreateForeignOrderDocument(ExecuteOperationArgs operationArgs, string transformName, bool copyAllPositions);
    }
}
