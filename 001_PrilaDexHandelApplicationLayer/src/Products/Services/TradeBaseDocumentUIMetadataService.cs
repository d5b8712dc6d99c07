/*
 * Sets UI metadata for the sale document form, locking the in-register date whenever the
 * document's CashSettled value is anything other than No.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class TradeBaseDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public TradeBaseDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return GetUIMetadataImplementation(args);
        }

        public static IList<string> DataXPaths => new[] { "SaleDocument".JoinWithRoot() };
        

        private UIOperationResult GetUIMetadataImplementation(ExecuteUIOperationArgs args)
        {
            var docData = metadataDTOFactory.Create<TradeBaseDocument>(args);

            // The lock is recalculated when the form is opened for New, Read or Edit and when the
            // CashSettled field itself changed, while changes to other fields keep the current
            // read-only state. For example, CashSettled set to No makes the date editable, and any
            // other value makes it read-only.
            if (args.OperationName == CRUDOperations.New
                || args.OperationName == CRUDOperations.Read
                || args.OperationName == CRUDOperations.Edit
                || string.Equals(args.ChangedFieldName, docData.CashSettled.ElementName))
            {
                docData.InRegisterDate.IsReadOnly = docData.CashSettled.Value != (int)CashSettled.No;
            }

            return metadataDTOFactory.GetResult(docData, args);
        }
    }
}
