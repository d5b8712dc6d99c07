/*
 * Handles payment operations on sale and purchase documents. The operations are opening a single
 * payment, adding a payment and showing the settlement. GetOperations binds them to four fixed
 * data paths. CanExecuteOperation decides availability from the edit flag and the document's
 * issued and canceled state. ExecuteOperation dispatches to methods that rebuild the document
 * through the allocator. They then hand its id and table to the navigator or the related-elements
 * viewer. Each call allocates its own document instance, so no document state is shared between
 * operations.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Views;
using System.Collections.Generic;
using System.Linq;
using static PrilaDex.Handel.Interfaces.Metadata.DTO.Payment;
using static PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PaymentsDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IMetadataFormOpener metadataFormOpener;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IRelatedElementsViewer relatedElementsViewer;
        private readonly ApplicationLayer.Interfaces.IDocumentAllocator documentAllocator;

        /// <summary>
        /// The four paths are built once, when the type is initialised. This file compares incoming
        /// data paths against them by exact string equality.
        /// </summary>
        private static readonly string SP_Payment_DocumentNumber_XPath
            = XPathExtensions.JoinWithRoot(new[] { SaleDocument.RootXPath, SaleDocument.PaymentsXPathSegment, Payment.RootXPath, Payment.DocumentNumberXPathSegment });

        private static readonly string PC_Payment_DocumentNumber_XPath
            = XPathExtensions.JoinWithRoot(new[] { PurchaseDocument.RootXPath, PurchaseDocument.PaymentsXPathSegment, Payment.RootXPath, Payment.DocumentNumberXPathSegment });

        private static readonly string SP_Payments_XPath
            = XPathExtensions.JoinWithRoot(new[] { SaleDocument.RootXPath, SaleDocument.PaymentsXPathSegment });

        private static readonly string PC_Payments_XPath
            = XPathExtensions.JoinWithRoot(new[] { PurchaseDocument.RootXPath, PurchaseDocument.PaymentsXPathSegment });

        public PaymentsDataOperationService(IMetadataDTOFactory metadataDTOFactory,
            IMetadataFormOpener metadataFormOpener, IHmfNavigator hmfNavigator,
            IRelatedElementsViewer relatedElementsViewer, ApplicationLayer.Interfaces.IDocumentAllocator documentAllocator)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.metadataFormOpener = metadataFormOpener;
            this.hmfNavigator = hmfNavigator;
            this.relatedElementsViewer = relatedElementsViewer;
            this.documentAllocator = documentAllocator;
        }

        /// <summary>
        /// The document is created for every name, including ShowPayment and unknown names that
        /// never read it.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var editMode = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            var doc = CreateInstance(operationArgs);

            switch (operationArgs.OperationName)
            {
                case "ShowPayment":
                    return Result.CanExecute(operationArgs);

                case "AddPayment":
                    // Adding a payment needs the form out of edit mode and an issued, non-canceled
                    // document.
                    return Result.CanExecute(operationArgs, () => !editMode && !doc.Canceled.Value && doc.IsIssued.Value);

                case "ShowSettlement":
                    // Showing the settlement only needs the form out of edit mode and an issued
                    // document; canceled documents qualify.
                    return Result.CanExecute(operationArgs, () => !editMode && doc.IsIssued.Value);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Information);
        }

        /// <summary>
        /// The edit flag is read again here but only passed along; the navigation methods do not
        /// consult it.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var editMode = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

            switch (operationArgs.OperationName)
            {
                case "ShowPayment":
                    return ShowPayment(operationArgs, editMode);

                case "AddPayment":
                    return AddPayment(operationArgs, editMode);

                case "ShowSettlement":
                    return ShowSettlement(operationArgs, editMode);

                default: return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Opens the payment on the focused row of the payments list as a related payment document.
        /// </summary>
        private OperationResult ShowPayment(ExecuteOperationArgs operationArgs, bool editMode)
        {
            var doc = CreateInstance(operationArgs);

            // A missing key or a non-int value becomes null through the as cast.
            var focusedItem = operationArgs.OperationParams["FocusedItem"] as int?;

            if (focusedItem == null || focusedItem < 0)
            {
                return new OperationResult(
                    operationArgs,
                    "Brak aktywnego wiersza",
                    MessageSeverity.Information);
            }

            // The focused index is taken as a position in the document's payment items.
            var payment = doc.Payments.GetItems<Payment>().ElementAt(focusedItem.Value);

            if (payment == null)
            {
                return new OperationResult(operationArgs);
            }

            relatedElementsViewer.OpenRelatedElement(payment.Id.Value, RelatedElementType.PaymentDocument);

            return new OperationResult(operationArgs);
        }

        private OperationResult AddPayment(ExecuteOperationArgs operationArgs, bool editMode)
        {
            TradeBaseDocument doc = CreateInstance(operationArgs);

            // The payment is added through the navigator, keyed by document id and its table
            // converted to short.
            hmfNavigator.AddPayment(doc.Id.Value, (short)doc.GetDocumentTable());

            return new OperationResult(operationArgs);
        }
        private OperationResult ShowSettlement(ExecuteOperationArgs operationArgs, bool editMode)
        {
            var doc = CreateInstance(operationArgs);

            // The settlement view is keyed the same way as AddPayment, by document id and table.
            hmfNavigator.ShowSettlement(doc.Id.Value, (short)doc.GetDocumentTable());

            return new OperationResult(operationArgs);
        }

        public DataOperation? GetOperation(string dataXPath, string operationName)
        {
            // Unlike the position services, CRUD names are not filtered here; they are looked up
            // in the path's operation list.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Operations exist only for the four fixed paths; any other path yields an empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>();
            const string buildIn = CRUDOperations.BuildIn;
            // Every operation here carries both the BuildIn and WithUI flags.
            var oprations = new[] { buildIn, CRUDOperations.WithUI };

            // The document-number field of a payment row offers ShowPayment.
            if (dataXPath == SP_Payment_DocumentNumber_XPath || dataXPath == PC_Payment_DocumentNumber_XPath)
            {
                list.Add(new DataOperation(dataXPath, "ShowPayment", oprations));
            }

            // The payments collection itself offers AddPayment and ShowSettlement.
            if (dataXPath == SP_Payments_XPath || dataXPath == PC_Payments_XPath)
            {
                list.Add(new DataOperation(dataXPath, "AddPayment", oprations));
                list.Add(new DataOperation(dataXPath, "ShowSettlement", oprations));
            }

            return list;
        }

        /// <summary>
        /// Exposes the four paths this service answers for, with the collection paths listed first.
        /// </summary>
        public static IList<string> DataXPaths => new[] { SP_Payments_XPath, PC_Payments_XPath, SP_Payment_DocumentNumber_XPath, PC_Payment_DocumentNumber_XPath };

        /// <summary>
        /// Allocates the base trade document type, so the same code serves both sale and purchase
        /// documents.
        /// </summary>
        private TradeBaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return this.documentAllocator.Create<TradeBaseDocument>(operationArgs);
        }
        private string GetDocumentDataName(string dataXPath) => this.documentAllocator.GetDocumentDataName(dataXPath);
    }
}
