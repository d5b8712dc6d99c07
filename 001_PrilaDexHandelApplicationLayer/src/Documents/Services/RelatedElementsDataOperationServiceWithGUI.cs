/*
 * Handles the related-elements lists of sale, foreign order, inventory, purchase and offer
 * documents. It advertises which operations apply to each list XPath or details XPath, approves
 * the names it handles, and dispatches each request to a handler. Every handler first builds the
 * document through the metadata DTO factory from the operation arguments. It then either changes
 * the RelatedElements collection and persists that through the repository, opens a picker or
 * viewer, or asks the navigator to edit system relations and reloads the document XML. Adding is
 * callback-driven: the picker passes the chosen ids to a closure that stores them and, only when a
 * UseLinkAction action is supplied, appends the new rows and delivers the refreshed result through
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Platform.Scripting.Base;
using PrilaDex.Common.Platform.Scripting.Interfaces;
using PrilaDex.Common.Tools.Dictionaries;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.App.Interfaces.Links;
using System.Xml.Linq;
using System.Collections;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// CanExecuteOperation, ExecuteOperation and GetOperations each list operation names on their
    /// own, so a name must appear in all three to be both offered and executed; any name missing
    /// from the switches gets the not-implemented warning.
    /// </summary>
    public class RelatedElementsDataOperationServiceWithGUI : IDataOperationsService
    {
        /// <summary>
        /// Holds ten XPaths, the list path and details path for each of the five document kinds. A
        /// new array is built on every call, so a caller's copy is independent of any other
        /// caller's.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new string[]
                {
                    SALE_DOCUMENT_RELATED_ELEMENTS_XPATH,
                    SALE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH,
                    FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_XPATH,
                    FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH,
                    INVENTORY_DOCUMENT_RELATED_ELEMENTS_XPATH,
                    INVENTORY_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH,
                    PURCHASE_DOCUMENT_RELATED_ELEMENTS_XPATH,
                    PURCHASE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH,
                    OFFER_DOCUMENT_RELATED_ELEMENTS_XPATH,
                    OFFER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH
                };
            }
        }

        /// <summary>
        /// Each list path runs from the root through the document table to RelatedElements.
        /// GetOperations compares incoming XPaths to these strings by exact equality, so a path
        /// built any other way matches nothing.
        /// </summary>
        private static readonly string SALE_DOCUMENT_RELATED_ELEMENTS_XPATH = XPathExtensions.JoinWithRoot(TableNames.SaleDocument, TableNames.RelatedElements);
        /// <summary>
        /// The details path continues from the list through RelatedElement to Details, one row
        /// level below the list, and is the only place ShowRelatedElement is offered.
        /// </summary>
        private static readonly string SALE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH = XPathExtensions.JoinWithRoot(TableNames.SaleDocument, TableNames.RelatedElements, TableNames.RelatedElement, TableNames.Details);

        private static readonly string FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_XPATH = XPathExtensions.JoinWithRoot(TableNames.ForeignOrderDocument, TableNames.RelatedElements);
        private static readonly string FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH = XPathExtensions.JoinWithRoot(TableNames.ForeignOrderDocument, TableNames.RelatedElements, TableNames.RelatedElement, TableNames.Details);

        private static readonly string INVENTORY_DOCUMENT_RELATED_ELEMENTS_XPATH = XPathExtensions.JoinWithRoot(TableNames.InventoryDocument, TableNames.RelatedElements);
        private static readonly string INVENTORY_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH = XPathExtensions.JoinWithRoot(TableNames.InventoryDocument, TableNames.RelatedElements, TableNames.RelatedElement, TableNames.Details);

        private static readonly string PURCHASE_DOCUMENT_RELATED_ELEMENTS_XPATH = XPathExtensions.JoinWithRoot(TableNames.PurchaseDocument, TableNames.RelatedElements);
        private static readonly string PURCHASE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH = XPathExtensions.JoinWithRoot(TableNames.PurchaseDocument, TableNames.RelatedElements, TableNames.RelatedElement, TableNames.Details);

        private static readonly string OFFER_DOCUMENT_RELATED_ELEMENTS_XPATH = XPathExtensions.JoinWithRoot(TableNames.OfferDocument, TableNames.RelatedElements);
        private static readonly string OFFER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH = XPathExtensions.JoinWithRoot(TableNames.OfferDocument, TableNames.RelatedElements, TableNames.RelatedElement, TableNames.Details);

        /// <summary>
        /// Builds BaseDocument views from operation arguments and turns a changed document back
        /// into an OperationResult.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;

        /// <summary>
        /// Opens the entity pickers used by AddRelatedElement and performs the system-relation
        /// edits in EditSystemRelation.
        /// </summary>
        private readonly IHmfNavigator HmfNavigator;
        /// <summary>
        /// Persists added and removed relations, keyed by the parent document id and the parent's
        /// RelatedElementType.
        /// </summary>
        private readonly IRelatedElementsRepository relatedElementsRepository;
        /// <summary>
        /// Opens a single related element by document id and type for ShowRelatedElement.
        /// </summary>
        private readonly PrilaDex.Handel.Interfaces.Views.IRelatedElementsViewer relatedElementsViewer;

        public RelatedElementsDataOperationServiceWithGUI(
            IMetadataDTOFactory metadataDTOFactory,
            IHmfNavigator HmfNavigator,
            IRelatedElementsRepository relatedElementsRepository,
            PrilaDex.Handel.Interfaces.Views.IRelatedElementsViewer relatedElementsViewer)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.HmfNavigator = HmfNavigator;
            this.relatedElementsRepository = relatedElementsRepository;
            this.relatedElementsViewer = relatedElementsViewer;
        }

        /// <summary>
        /// Approves the sixteen names this service executes, regardless of document state or XPath,
        /// and answers every other name with the not-implemented warning.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var isDocEdited = ((bool?)(((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"])) ?? false;
            switch (operationArgs.OperationName)
            {
                case OperationNames.ShowRelatedElement:
                case OperationNames.AddRelatedOwnOrder:
                case OperationNames.AddRelatedEmployee:
                case OperationNames.AddRelatedContractor:
                case OperationNames.AddRelatedCommission:
                case OperationNames.AddRelatedSaleDocument:
                case OperationNames.AddRelatedForeignOrder:
                case OperationNames.AddRelatedProduct:
                case OperationNames.AddRelatedPayment:
                case OperationNames.AddRelatedInventoryDocument:
                case OperationNames.AddRelatedPurchaseDocument:
                case OperationNames.AddRelatedTaxOffice:
                case OperationNames.AddRelatedOffer:
                case OperationNames.RemoveRelatedElements:
                case OperationNames.AddSystemRelatedElementToList:
                case OperationNames.RemoveSystemRelatedElementFromList:
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Maps each AddRelated operation to the RelatedElementType of the entity to pick, and the
        /// two system-list operations to EditSystemRelation with connect true for adding and false
        /// for removing.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case OperationNames.ShowRelatedElement:
                    return ShowRelatedElement(operationArgs);
                case OperationNames.AddRelatedContractor:
                    return AddRelatedElement(operationArgs, RelatedElementType.Contractor);
                case OperationNames.AddRelatedSaleDocument:
                    return AddRelatedElement(operationArgs, RelatedElementType.SaleDocument);
                case OperationNames.AddRelatedProduct:
                    return AddRelatedElement(operationArgs, RelatedElementType.Product);
                case OperationNames.AddRelatedPayment:
                    return AddRelatedElement(operationArgs, RelatedElementType.PaymentDocument);
                case OperationNames.AddRelatedInventoryDocument:
                    return AddRelatedElement(operationArgs, RelatedElementType.InventoryDocument);
                case OperationNames.AddRelatedPurchaseDocument:
                    return AddRelatedElement(operationArgs, RelatedElementType.PurchaseDocument);
                case OperationNames.AddRelatedForeignOrder:
                    return AddRelatedElement(operationArgs, RelatedElementType.ForeignOrder);
                case OperationNames.AddRelatedOwnOrder:
                    return AddRelatedElement(operationArgs, RelatedElementType.OwnOrder);
                case OperationNames.AddRelatedEmployee:
                    return AddRelatedElement(operationArgs, RelatedElementType.Employee);
                case OperationNames.AddRelatedTaxOffice:
                    return AddRelatedElement(operationArgs, RelatedElementType.TaxOffice);
                case OperationNames.AddRelatedCommission:
                    return AddRelatedElement(operationArgs, RelatedElementType.Commission);
                case OperationNames.AddRelatedOffer:
                    return AddRelatedElement(operationArgs, RelatedElementType.Offer);
                case OperationNames.RemoveRelatedElements:
                    return RemoveRelatedElements(operationArgs);
                case OperationNames.AddSystemRelatedElementToList:
                    return EditSystemRelation(operationArgs, true);
                case OperationNames.RemoveSystemRelatedElementFromList:
                    return EditSystemRelation(operationArgs, false);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Adds or removes the document's system relation to the table named by the arguments, then
        /// returns the factory result built from the document.
        /// </summary>
        private OperationResult EditSystemRelation(ExecuteOperationArgs operationArgs, bool connect)
        {
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);

            var tabObj = TableNameConverter.GetTableId(operationArgs);
            // GetTableId returns an object; when it is not a Tables value the edit is skipped and
            // the unchanged document is returned.
            if (tabObj is Tables)
            {
                var tab = (Tables)tabObj;
                // The document is reread only when the navigator reports that it changed the
                // relations; otherwise the in-memory data stays as loaded.
                if (HmfNavigator.EditDocumentRelations(doc.Id.Value, (int)tab, connect))
                {
                    // The read runs on a clone whose DataXPath is the parent of the
                    // related-elements path, so the whole document is reread rather than the list
                    // alone. The original arguments stay untouched for the final GetResult.
                    var newArgs = operationArgs.Clone();
                    newArgs.DataXPath = operationArgs.DataXPath.Parent();
                    var read = ((MetadataDTOWrapper)doc).ExecuteOperation(CRUDOperations.Read, newArgs).ResultData as XDocument;
                    // Loading the reread XML into the wrapper's metadata service replaces the
                    // in-memory data, so the result shows the relations as the navigator left
                    // them; a null read keeps the old data.
                    if (read != null)
                    {
                        ((MetadataDTOWrapper)doc).MetadataService.SetXmlData(read);
                    }
                }
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Deletes the selected rows from the document, then removes the same relations from the
        /// repository in a single call.
        /// </summary>
        private OperationResult RemoveRelatedElements(ExecuteOperationArgs operationArgs)
        {
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
            // SelectedItems holds zero-based row indexes into RelatedElements. A null or empty
            // list returns a warning before anything is changed.
            var selectedItems = (List<int>)((Dictionary<string, object>)operationArgs.OperationParams)["SelectedItems"];
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return new OperationResult(operationArgs, "Nie zaznaczono powiązań do usunięcia", MessageSeverity.Warning);
            }
            // Deleting from the highest index down keeps the lower indexes valid. For selected
            // rows [1, 3], row 3 is read and deleted first, then row 1; in ascending order,
            // deleting row 1 would shift the former row 3 to index 2.
            selectedItems = selectedItems.OrderByDescending(x => x).ToList();
            var itemsToDelete = new List<RelatedElementDTO>();
            RelatedElement element;
            RelatedElementType parentTryp = default(RelatedElementType);

            // DataName selects the parent document's RelatedElementType, using the same mapping as
            // AddRelatedElement. An unsupported name returns a warning before any row is deleted.
            string dataName = operationArgs.GetParam<string>("DataName");
            switch (dataName)
            {
                case "SaleDocument":
                    parentTryp = RelatedElementType.SaleDocument;
                    break;
                case "InventoryDocument":
                    parentTryp = RelatedElementType.InventoryDocument;
                    break;
                case "ForeignOrderDocument":
                    parentTryp = RelatedElementType.ForeignOrder;
                    break;
                case "PurchaseDocument":
                    parentTryp = RelatedElementType.PurchaseDocument;
                    break;
                case "OfferDocument":
                    parentTryp = RelatedElementType.Offer;
                    break;
                default:
                    return new OperationResult(operationArgs, "Nieobsługiwany typ dokumentu", MessageSeverity.Warning);
            }

            foreach (var selectedElement in selectedItems)
            {
                // The row is read before Delete so its document id and type can be recorded. The
                // stored numeric type is converted through short to the enum.
                element = doc.RelatedElements.GetItems<RelatedElement>().ElementAt(selectedElement);

                itemsToDelete.Add(new RelatedElementDTO() { DocumentId = element.DocumentId.Value, Type = (RelatedElementType)(short)element.Type.Value });
                doc.RelatedElements.Delete(selectedElement);
            }
            // The repository is called once with every collected relation, after all in-memory
            // deletions.
            relatedElementsRepository.RemoveRelatedElements(doc.Id.Value, parentTryp, itemsToDelete);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Opens the focused row in the related-elements viewer and returns a plain result with no
        /// document data, since nothing is changed.
        /// </summary>
        private OperationResult ShowRelatedElement(ExecuteOperationArgs operationArgs)
        {
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
            // FocusedItem is a zero-based row index; a null or negative index returns a warning
            // and opens nothing.
            var selectedElement = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;
            if (selectedElement == null || selectedElement < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Warning);
            }
            var item = doc.RelatedElements.GetItems<RelatedElement>().ElementAt((int)selectedElement);
            if (item == null)
            {
                return new OperationResult(operationArgs);
            }
            // Type is stored as a number and converted through short to RelatedElementType before
            // the viewer call; DocumentId is passed as int.
            var type = (RelatedElementType)(short)item.Type.Value;
            relatedElementsViewer.OpenRelatedElement((int)item.DocumentId.Value, type);
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Starts adding relations of the given type by opening the matching picker. The returned
        /// result carries no document data, so an updated document reaches the caller only through
        /// the UseLinkAction action.
        /// </summary>
        private OperationResult AddRelatedElement(ExecuteOperationArgs operationArgs, RelatedElementType type)
        {
            var doc = metadataDTOFactory.Create<BaseDocument>(operationArgs, true);
            // LinkClient and UseLinkAction are optional. Without a LinkClient no picker opens, and
            // the method just returns an empty result.
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            object useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);

            var parentType = default(RelatedElementType);
            // The parent type chosen here keys both repository calls inside the callback; an
            // unsupported DataName returns a warning before any picker opens.
            string dataName = operationArgs.GetParam<string>("DataName");
            switch (dataName)
            {
                case "SaleDocument":
                    parentType = RelatedElementType.SaleDocument;
                    break;
                case "InventoryDocument":
                    parentType = RelatedElementType.InventoryDocument;
                    break;
                case "ForeignOrderDocument":
                    parentType = RelatedElementType.ForeignOrder;
                    break;
                case "PurchaseDocument":
                    parentType = RelatedElementType.PurchaseDocument;
                    break;
                case "OfferDocument":
                    parentType = RelatedElementType.Offer;
                    break;
                default:
                    return new OperationResult(operationArgs, "Nieobsługiwany typ dokumentu", MessageSeverity.Warning);
            }

            // This callback is handed to the picker. The closure captures doc, parentType and
            // type, so it works on the same document instance whenever it runs; a null selection
            // does nothing.
            Action<App.Interfaces.DTO.UseLinkData> useLink = (data) =>
            {
                if (data != null)
                {
                    // The chosen ids are stored first, whether or not an action is present.
                    // Without an Action<OperationResult>, the in-memory document is not updated.
                    relatedElementsRepository.AddRelatedElements(doc.Id.Value, parentType, data.Items, type);

                    if (useLinkAction != null)
                    {
                        if (useLinkAction is Action<OperationResult> altAction)
                        {
                            // existing and idsToGet are lazy queries over the document's current
                            // rows, so ids already present with this type are skipped. For
                            // example, if the document holds Product 5 and the user picks 5 and 7,
                            // only 7 is fetched and appended.
                            var existing = doc.RelatedElements.GetItems<RelatedElement>()
                                .Where(e => e.Type.Value == (int)type)
                                .Select(e => e.DocumentId.Value);

                            var idsToGet = data.Items.Where(i => !existing.Contains(i));


                            // The repository is reread for the parent and filtered to this type
                            // and the new ids. ToList fixes that set before AddNew changes
                            // RelatedElements, which the lazy existing query reads.
                            foreach (RelatedElementDTO addedRelated in relatedElementsRepository.GetRelatedElements(doc.Id.Value, parentType).Where(e=>e.Type == type && idsToGet.Contains(e.DocumentId)).ToList())
                            {
                                // Each new row copies the stored relation's document id, type
                                // name, type, details and buffer flag.
                                var newElement = doc.RelatedElements.AddNew<RelatedElement>(null);
                                newElement.DocumentId.Value = addedRelated.DocumentId;
                                newElement.TypeName.Value = addedRelated.TypeName;
                                newElement.Type.Value = (int)addedRelated.Type;
                                newElement.Details.Value = addedRelated.Details;
                                newElement.InBuffer.Value = addedRelated.InBuffer;
                            }

                            // The result is built after all rows are appended and is passed to the
                            // caller's action.
                            var result = metadataDTOFactory.GetResult(doc, operationArgs);
                            altAction(result);
                        }
                    }
                }
            };

            // Each of the twelve RelatedElementType values dispatched by ExecuteOperation has its
            // own navigator picker, and each picker receives the same useLink callback.
            if (linkClient != null)
            {
                switch (type)
                {
                    case RelatedElementType.Contractor:
                        HmfNavigator.ChooseContractors(linkClient, useLink);
                        break;
                    case RelatedElementType.SaleDocument:
                        HmfNavigator.ChooseSalesDocuments(linkClient, useLink);
                        break;
                    case RelatedElementType.Product:
                        HmfNavigator.ChooseProducts(linkClient, useLink);
                        break;
                    case RelatedElementType.PaymentDocument:
                        HmfNavigator.ChoosePaymentDocuments(linkClient, useLink);
                        break;
                    case RelatedElementType.InventoryDocument:
                        HmfNavigator.ChooseInventoryDocuments(linkClient, useLink);
                        break;
                    case RelatedElementType.PurchaseDocument:
                        HmfNavigator.ChoosePurchaseDocuments(linkClient, useLink);
                        break;
                    case RelatedElementType.ForeignOrder:
                        HmfNavigator.ChooseForeignOrders(linkClient, useLink);
                        break;
                    case RelatedElementType.OwnOrder:
                        HmfNavigator.ChooseOwnOrders(linkClient, useLink);
                        break;
                    case RelatedElementType.Employee:
                        HmfNavigator.ChooseEmployees(linkClient, useLink);
                        break;
                    case RelatedElementType.TaxOffice:
                        HmfNavigator.ChooseTaxOffices(linkClient, useLink);
                        break;
                    case RelatedElementType.Commission:
                        HmfNavigator.ChooseCommissions(linkClient, useLink);
                        break;
                    case RelatedElementType.Offer:
                        HmfNavigator.ChooseOffers(linkClient, useLink);
                        break;
                }
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// List XPaths get sixteen operations, details XPaths get only ShowRelatedElement, and any
        /// other path gets an empty list. All operations share one usage list tagged BuildIn and
        /// WithUI.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var usageStrings = new List<string>() { "BuildIn", "WithUI" };
            var result = new List<DataOperation>();
            if (dataXPath == SALE_DOCUMENT_RELATED_ELEMENTS_XPATH
                || dataXPath == FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_XPATH
                || dataXPath == INVENTORY_DOCUMENT_RELATED_ELEMENTS_XPATH
                || dataXPath == PURCHASE_DOCUMENT_RELATED_ELEMENTS_XPATH
                || dataXPath == OFFER_DOCUMENT_RELATED_ELEMENTS_XPATH)
            {
                result.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, OperationNames.AddRelatedElement, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedContractor, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedSaleDocument, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedProduct, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedPayment, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedInventoryDocument, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedPurchaseDocument, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedForeignOrder, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedOwnOrder, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedEmployee, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedTaxOffice, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedCommission, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddRelatedOffer, usageStrings),
                    new DataOperation(dataXPath, OperationNames.RemoveRelatedElements, usageStrings),
                    new DataOperation(dataXPath, OperationNames.AddSystemRelatedElementToList, usageStrings),
                    new DataOperation(dataXPath, OperationNames.RemoveSystemRelatedElementFromList, usageStrings)
                });
            }
            else if (dataXPath == SALE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH
                || dataXPath == FOREIGN_ORDER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH
                || dataXPath == INVENTORY_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH
                || dataXPath == PURCHASE_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH
                || dataXPath == OFFER_DOCUMENT_RELATED_ELEMENTS_DETAILS_XPATH)
            {
                result.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, OperationNames.ShowRelatedElement, usageStrings),
                });
            }
            return result;
        }

        /// <summary>
        /// CRUD operation names are never offered here and return null. Any other name is looked up
        /// among the operations listed for that XPath.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }
            else
            {
                return GetOperations(dataXPath).GetOperationByName(operationName);
            }
        }

        /// <summary>
        /// Shared warning for names this service does not handle, naming both the operation and the
        /// XPath. It is public and is returned by both CanExecuteOperation and ExecuteOperation.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
        }
    }
}
