/*
 * Turns the selected order's BOM items that are marked for release into issue-document lines,
 * posts one issue document per inventory through the global integration service, and stores the
 * lines the integration accepted. CreateIssueDocument checks the document type, inventories, stock
 * states and user permissions, then calls CreateDocument to build lines that split each item
 * between its undelivered remainder and its individual deliveries. Results come back as a
 * FeedbackMessage paired with the stored lines, or with null when anything fails.
 * CreateIssueCorrectionDocument builds, without storing, a correction line that points back to an
 * issued line. Each public method runs its body through Executor.ExecuteMethod, tagged with a
 * BomServiceMethod value and its arguments.
 */
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IData;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IRepository.Base;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Utils;


using System;
using System.Collections.Generic;
using System.Linq;
using static PrilaDex.Manufacturing.Core.ErpTables;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        /// <summary>
        /// Works on _orderRepository.SelectedOrder rather than on param, which supplies only the
        /// contractor code. Every early exit returns a false FeedbackMessage with a null list, so
        /// callers must check the message before using the list.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateIssueDocument(MakeInventoryDocumentParam param)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var issueDocumentDynamicList = new List<dynamic>();

                    // Only items with a positive quantity to release take part; if none qualify,
                    // the method answers NoProductsAreIndicated.
                    var order = _orderRepository.SelectedOrder;
                    var bomItems = order.BomItems.Where(x => x.IsQtyToReleaseGreaterThanZero);
                    var bomItemsToRelease = bomItems.ToList();

                    if (bomItemsToRelease.Any())
                    {
                        // Distinct inventory IDs drive the checks, the line numbering and the
                        // later grouping, one issue document per inventory.
                        var inventoryIds = bomItemsToRelease.Select(x => x.SelectedInventory.InventoryID).Distinct();
                        var inventoryList = inventoryIds.ToList();

                        // The issue document type depends on the order type; without one
                        // configured the method stops before any validation.
                        var issueDocCorrectionType = _documentsService.GetInventoryDocumentType(DockType.Issue,
                            _orderRepository.SelectedOrder.OrderType.ID);

                        if (issueDocCorrectionType == null)
                        {
                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                _languageManager.CommonManager.NotConfiguredDefaultTypeInIssueDocument ?? "", ""), null);
                        }


                        // When AreInventoriesValid returns false, the method answers
                        // WarehouseValidationShowedConfigurationErrors.
                        if (AreInventoriesValid(inventoryList))
                        {
                            // All inventories are checked before any line is built, so one failing
                            // state or permission check means nothing is created or posted.
                            foreach (var inventoryId in inventoryList)
                            {
                                var stateValidationProductionDocument = _inventoryService.ValidInventoryStates(bomItemsToRelease, inventoryId);

                                if (!stateValidationProductionDocument.IsSuccess)
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(
                                        new FeedbackMessage(false,
                                            stateValidationProductionDocument.MessageToUser, ""), null);
                                }

                                // The permission check uses the selected user's ERP user ID cast
                                // to int, once per inventory.
                                if (!_permissionService.HasUserPermissionToInventory((int)_userRepository.SelectedUser.ERPUserID, inventoryId))
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        _languageManager.CommonManager.NoPermissionSystemUserToInventory, ""), null);
                                }
                            }

                            // Holds every line across all inventories; these objects are later
                            // updated in place from the integration result and then saved.
                            var inventoryDocuments = new List<ProductionInventory>();

                            foreach (var inventoryId in inventoryList)
                            {
                                // All lines of one inventory share this GUID as InternalDocID.
                                var internalDocumentGuid = Guid.NewGuid().ToString();
                                // Line numbers restart at 1 for each inventory; they become
                                // DocumentLP, which is how integration positions are matched back
                                // to lines.
                                var i = 1;

                                foreach (var bomItem in bomItemsToRelease.Where(x => x.SelectedInventory.InventoryID == inventoryId))
                                {
                                    var qtyToRelease = bomItem.QuantityToRelease;
                                    var sumQtyToDeliveries = bomItem.Deliveries.Where(x => x.QuantityToRelease > 0).Sum(c => c.QuantityToRelease); //suma ilosci do zdjecia razem

                                    var fromMainDocByQty = qtyToRelease - sumQtyToDeliveries;

                                    // When the deliveries cover the whole quantity (or more), no
                                    // delivery-less line is made and numbering goes straight to
                                    // the deliveries.
                                    if (fromMainDocByQty > 0)
                                    {
                                        var document = CreateDocument(
                                            issueDocCorrectionType,
                                            internalDocumentGuid,
                                            bomItem,
                                            null,
                                            i,
                                            (decimal)fromMainDocByQty);

                                        inventoryDocuments.Add(document);

                                        i++;
                                    }

                                    // CreateDocument caps each delivery line at the item's total
                                    // quantity to release, taking the smaller of the two.
                                    foreach (var delivery in bomItem.Deliveries.Where(x => x.QuantityToRelease > 0))
                                    {
                                        var productionInventory = CreateDocument(
                                            issueDocCorrectionType,
                                            internalDocumentGuid,
                                            bomItem,
                                            delivery,
                                            i);
                                        i++;
                                        inventoryDocuments.Add(productionInventory);
                                    }
                                }
                            }

                            // The integration is checked only after the lines are built; a false
                            // flag and an exception give different messages.
                            try
                            {
                                if (!GlobalIntegration.IntegrationService.IsIntegrationWorking)
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(
                                        new FeedbackMessage(false, _languageManager.CommonManager.IntegrationInitialization, ""), null);
                                }
                            }
                            catch (Exception)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(false, _languageManager.CommonManager.NoIntegration, ""), null);
                            }

                            // Lines are grouped by inventory, so the integration is called once
                            // per group, in group order.
                            var inventoryGroup = inventoryDocuments.GroupBy(c => c.InventoryID);

                            foreach (var inventory in inventoryGroup)
                            {
                                // A context is opened per group only to read delivery prices with
                                // raw SQL.
                                using (var db = new ProductionDbContext())
                                {
                                    // ReceivedBy carries the worker code only when the setting to
                                    // show it on documents is on; otherwise it is empty.
                                    var inventoryDocument = new Manufacturing.Integration.Model.InventoryDocument
                                    {
                                        InventoryCode = _inventoryService.GetErpSiteCodeById(inventory.Key),
                                        DocumentType = issueDocCorrectionType.Code,
                                        ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments()
                                            ? _userRepository.SelectedUser.Code
                                            : "",
                                        ContractorCode = param.ContractorCode
                                    };

                                    foreach (var documentPostion in inventory)
                                    {
                                        // Both prices come from the same query keyed on the
                                        // delivery ID, with -1 when the line has no delivery;
                                        // FirstOrDefault on no row yields 0. Product code and name
                                        // are looked up in the BOM items by HMID and stay null if
                                        // no item matches.
                                        InventoryDocumentPosition inventoryDocumentPosition = new InventoryDocumentPosition()
                                        {
                                            Quantity = documentPostion.QTY ?? 0,
                                            //while we need to print total price collect them with nativeSQL
                                            Price = (decimal)db.Database
                                                .SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion?.DeliveryID ?? -1)
                                                .FirstOrDefault(),
                                            ProductCode = bomItems
                                                .FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?
                                                .Product?.ItemCode,
                                            ProductName = bomItems
                                                .FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?
                                                .Product?.ItemName,
                                            ProductId = (int)documentPostion.ItemID,
                                            BOMLineID = (int)(documentPostion.BOMLineID ?? -1),
                                            UnitOfMeasure = documentPostion.UoM,
                                            Delivery = new IntegrationDelivery
                                            {
                                                DeliveryId = (int)(documentPostion.DeliveryID ?? 0),
                                                DeliveryName = documentPostion.Attribute1,
                                                Quantity = documentPostion.QTY ?? 0,

                                                //while we need to print total price collect them with nativeSQL
                                                Price = (decimal)db.Database
                                                .SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion?.DeliveryID ?? -1)
                                                .FirstOrDefault(),
                                                SiteId = (int)(inventory.Key ?? -1)
                                            },
                                        };

                                        // Each position gets a one-element Deliveries list holding
                                        // the same IntegrationDelivery as its Delivery property.
                                        inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                                        inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);

                                        inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                                    }

                                    // Whether the issue document may go to the buffer is read from
                                    // the manufacture issue-to-buffer setting.
                                    var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUETOBUFOR);
                                    // The receipt group comes from the order's production receipt,
                                    // falling back to 0 when the order has no receipt ID or the
                                    // receipt or its group is missing.
                                    var receiptGroup =
                                        _unitOfWork.ProductionReceipts.Get((int)(_orderRepository.SelectedOrder
                                            .ReceiptID ?? -1))?.ReceiptGroup ?? 0;
                                    // Posts the document for this inventory, passing the order ID,
                                    // its number and the fixed "PMF" string with the buffer flag
                                    // and receipt group.
                                    var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                        DatabaseConnectionSupplier.SAConnectionString,
                                        inventoryDocument,
                                        order.ID, order.DocNumber, "PMF",
                                        canBuffor,
                                        0,
                                        "",
                                        receiptGroup);

                                    // Only a Success whose ReturnValue is an IssueDocumentInfo
                                    // counts; a Success with any other value yields
                                    // DocumentCreationError.
                                    var successfulResult = createResult as Success;

                                    if (successfulResult != null)
                                    {
                                        var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                                        if (issueDocumentInfo != null)
                                        {
                                            // Each pair maps a DocumentLP to the created position;
                                            // the matching line in this group receives the
                                            // document number, IDs, price, value and the Done
                                            // status.
                                            foreach (var lpToPositionIdTuple in issueDocumentInfo.LpToPositionInfoList)
                                            {
                                                // Lines with no matching pair keep the status 0 set
                                                // by CreateDocument and are dropped before saving.
                                                var modelFromPackage =
                                                    inventory.FirstOrDefault(c => c.DocumentLP == lpToPositionIdTuple.Item1);
                                                if (modelFromPackage != null)
                                                {
                                                    modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                                    modelFromPackage.DocumentDate = DateTime.Now;
                                                    modelFromPackage.StockDocLineID = lpToPositionIdTuple.Item2.DocumentPositionId;
                                                    modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                                    modelFromPackage.Status = (int)DocumentStates.Done;
                                                    modelFromPackage.ItemPrice = lpToPositionIdTuple.Item2.ItemPrice;
                                                    modelFromPackage.DocLineValue = lpToPositionIdTuple.Item2.DocLineValue;
                                                }
                                            }

                                            issueDocumentDynamicList.Add(successfulResult.ReturnValue);
                                        }
                                        else
                                        {
                                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                                _languageManager.CommonManager.DocumentCreationError, ""), null);
                                        }
                                    }
                                    else
                                    {
                                        // An Error result passes its own message to the user. A
                                        // failure in any group returns at once, so lines from
                                        // groups already posted are not saved.
                                        var unsuccessfulResult = createResult as Error;

                                        if (unsuccessfulResult != null)
                                        {
                                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                                unsuccessfulResult.Message, ""),
                                                null);
                                        }
                                        
                                        // Reached when the result is neither Success nor Error.
                                        return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                            _languageManager.CommonManager.DocumentCreationError, ""), null);
                                    }
                                }
                            }

                            // ToList copies the selection first so the list can be changed while
                            // iterating; lines the integration did not confirm are removed.
                            foreach (var deleteModel in inventoryDocuments.Where(c => c.Status == 0).ToList())
                            {
                                inventoryDocuments.Remove(deleteModel);
                            }

                            // If saving fails, execution falls through to the OperationError
                            // answer at the end of the try block.
                            if (_documentsService.AddDocumentToDatabase(inventoryDocuments))
                            {
                                try
                                {
                                    // After saving, release quantities and selection are cleared
                                    // on all non-erased items so the same quantities are not
                                    // issued twice.
                                    foreach (var x in order.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                                    {
                                        x.QuantityToRelease = 0;
                                        x.IsSelected = false;
                                    }

                                    // Recomputes item values and reassigns the selected order. Any
                                    // exception here is swallowed, so the success answer is still
                                    // returned once the save worked.
                                    _bomRepository.GetValuesForItems(order.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());
                                    _orderRepository.SelectedOrder = order;
                                }
                                catch (Exception)
                                {
                                }

                                // Returns the saved lines cast to dynamic, each now holding its
                                // document number and stock line ID.
                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(true,
                                    _languageManager.CommonManager.DocumentAddedCorrectly, ""), inventoryDocuments.Cast<dynamic>().ToList());
                            }
                        }
                        else
                        {
                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                _languageManager.CommonManager.WarehouseValidationShowedConfigurationErrors, ""), null);
                        }
                    }
                    else
                    {
                        return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                            _languageManager.CommonManager.NoProductsAreIndicated, ""), null);
                    }

                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                        _languageManager.CommonManager.OperationError, ""), null);
                }
                catch (Exception)
                {
                    // Any exception not caught by an inner handler becomes a generic
                    // OperationError with a null list.
                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                        _languageManager.CommonManager.OperationError, ""), null);
                }
            }, BomServiceMethod.CreateIssueDocument, param);
        }

        /// <summary>
        /// Builds an unsaved correction line for an already issued line. It copies that line's BOM
        /// line, UoM, price, value and inventory, and records its number, stock document ID, LP and
        /// line ID as the correction target.
        /// </summary>
        public ProductionInventory CreateIssueCorrectionDocument(double qtyToCorrection, ProductionInventory inventoryDocument,
            VExtStockDocTypes issueDocCorrectionType, Order order, BomItem bomItem)
        {
            return Executor.ExecuteMethod(() =>
            {
                // Unlike CreateDocument, this uses StockDocKind 77, IsCorrection true, DocumentLP
                // 0, a full DateTime.Now timestamp, no delivery and OptimisticLockField 1; the
                // quantity is the requested correction amount.
                var productionInventory = new ProductionInventory
                {
                    ParentDocId = inventoryDocument.Id,
                    OrderID = order.ID,
                    OrderNumber = order.DocNumber,
                    Status = 0,
                    ExternalType = issueDocCorrectionType.Code,
                    StockDocKind = (short)77,
                    IsCorrection = true,
                    InternalDocID = inventoryDocument.InternalDocID,
                    CorrectionToNr = inventoryDocument.DocumentNumber,
                    CorrectionToId = inventoryDocument.StockDocumentID,
                    CorrectionType = 0,
                    DocumentDate = null,
                    CreateDate = DateTime.Now,
                    CreatedBy = _userRepository.SelectedUser.Code ?? "",
                    BOMLineID = inventoryDocument.BOMLineID,
                    TrashLine = null,
                    DocumentLP = 0,
                    ItemID = bomItem.Product.HMID,
                    UoM = inventoryDocument.UoM,
                    ItemPrice = inventoryDocument.ItemPrice,
                    DocLineValue = inventoryDocument.DocLineValue,
                    QTY = (decimal)qtyToCorrection,
                    InventoryID = inventoryDocument.InventoryID,
                    StockDocLineID = 0,
                    CorrectionToLp = inventoryDocument.DocumentLP,
                    CorrectionToLineID = inventoryDocument.StockDocLineID,
                    IsTrash = false,
                    DeliveryID = null,
                    InfoMessage = null,
                    Attribute1 = null,
                    Attribute2 = null,
                    OptimisticLockField = 1
                };



                return productionInventory;
            }, BomServiceMethod.CreateIssueCorrectionDocument, qtyToCorrection, inventoryDocument, issueDocCorrectionType, order, bomItem);
        }

        /// <summary>
        /// Builds one unsaved issue line for a BOM item in the item's selected inventory, numbered
        /// by i and tied to documentGuid.
        /// </summary>
        public ProductionInventory CreateDocument(VExtStockDocTypes inventoryDocumentType, string documentGuid,
         BomItem bomItem, Delivery delivery, int i, decimal? qtyToRelease = null)
        {
            return Executor.ExecuteMethod(() =>
            {
                // With a delivery, QTY is the smaller of the item and delivery quantities, e.g.
                // item 5 and delivery 8 gives 5; without one it is qtyToRelease, which stays null
                // if omitted. Order fields come from the selected order, and the create date is
                // today's date without time.
                var productionInventory = new ProductionInventory
                {
                    BOMLineID = bomItem.Id,
                    OrderNumber = _orderRepository.SelectedOrder?.DocNumber,
                    CreateDate = DateTime.Today,
                    CreatedBy = _userRepository.SelectedUser?.Code ?? "",
                    StockDocKind = (short)76,
                    OrderID = _orderRepository.SelectedOrder?.ID,
                    DocumentLP = i,
                    ExternalType = inventoryDocumentType != null ? inventoryDocumentType.Code : "",
                    Status = 0,
                    InventoryID = bomItem.SelectedInventory.InventoryID,
                    ItemID = bomItem.Product.HMID,
                    UoM = bomItem.ItemUoM,
                    QTY = delivery != null ? (bomItem.QuantityToRelease > delivery.QuantityToRelease ? (decimal)delivery.QuantityToRelease : (decimal)bomItem.QuantityToRelease) : qtyToRelease,
                    DeliveryID = delivery?.Id,
                    Attribute1 = delivery?.Code ?? "",
                    IsCorrection = false,
                    InternalDocID = documentGuid,
                    OptimisticLockField = 0
                };

                return productionInventory;
            }, BomServiceMethod.CreateDocument, inventoryDocumentType, documentGuid, bomItem, delivery, i, qtyToRelease);
        }
    }
}
