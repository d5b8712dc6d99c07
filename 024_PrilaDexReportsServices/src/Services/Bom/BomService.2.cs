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
        /// Builds and posts one issue document per warehouse for every BOM line of the selected
        /// order that has a quantity to release, then stores the posted lines. Returns a feedback
        /// message and, on success, the stored lines as dynamic objects. On any failure it returns
        /// a false message with a null list.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateIssueDocument(MakeInventoryDocumentParam param)
        {
            // The whole body runs through Executor.ExecuteMethod, tagged with the method id and
            // parameter, so every exit path returns a value from this lambda.
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var issueDocumentDynamicList = new List<dynamic>();

                    var order = _orderRepository.SelectedOrder;
                    // Only lines flagged with a positive quantity to release take part. A line
                    // with nothing to release is never posted.
                    var bomItems = order.BomItems.Where(x => x.IsQtyToReleaseGreaterThanZero);
                    // Materialised once because the list is filtered per warehouse several times
                    // below and passed to the state validation.
                    var bomItemsToRelease = bomItems.ToList();

                    if (bomItemsToRelease.Any())
                    {
                        // Each distinct warehouse yields its own numbering sequence and, after
                        // grouping, its own ERP document.
                        var inventoryIds = bomItemsToRelease.Select(x => x.SelectedInventory.InventoryID).Distinct();
                        var inventoryList = inventoryIds.ToList();

                        // One document type serves every warehouse. It is resolved from the order
                        // type, so a missing configuration stops the whole operation before
                        // anything is built or posted.
                        var issueDocCorrectionType = _documentsService.GetInventoryDocumentType(DockType.Issue,
                            _orderRepository.SelectedOrder.OrderType.ID);

                        if (issueDocCorrectionType == null)
                        {
                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                _languageManager.CommonManager.NotConfiguredDefaultTypeInIssueDocument ?? "", ""), null);
                        }


                        // All warehouses are checked first, in a separate loop, before any line is
                        // built. A failing state or permission check for any warehouse aborts the
                        // run while nothing has been sent yet.
                        if (AreInventoriesValid(inventoryList))
                        {
                            foreach (var inventoryId in inventoryList)
                            {
                                var stateValidationProductionDocument = _inventoryService.ValidInventoryStates(bomItemsToRelease, inventoryId);

                                if (!stateValidationProductionDocument.IsSuccess)
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(
                                        new FeedbackMessage(false,
                                            stateValidationProductionDocument.MessageToUser, ""), null);
                                }

                                // The ERP user id is cast straight to int, so a selected user
                                // without an ERP id throws here and ends up in the outer catch as
                                // OperationError.
                                if (!_permissionService.HasUserPermissionToInventory((int)_userRepository.SelectedUser.ERPUserID, inventoryId))
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        _languageManager.CommonManager.NoPermissionSystemUserToInventory, ""), null);
                                }
                            }

                            var inventoryDocuments = new List<ProductionInventory>();

                            foreach (var inventoryId in inventoryList)
                            {
                                // Every line built for one warehouse shares this identifier, so
                                // the stored lines of one issue can be tied together. A new value
                                // is drawn for each warehouse.
                                var internalDocumentGuid = Guid.NewGuid().ToString();
                                // The running position number (DocumentLP) starts at 1 for each
                                // warehouse. The ERP reply maps positions back to these numbers,
                                // so within one warehouse each line must get a distinct value.
                                var i = 1;

                                foreach (var bomItem in bomItemsToRelease.Where(x => x.SelectedInventory.InventoryID == inventoryId))
                                {
                                    var qtyToRelease = bomItem.QuantityToRelease;
                                    // Part of the line's release that is assigned to specific
                                    // deliveries; only deliveries with a positive quantity count.
                                    var sumQtyToDeliveries = bomItem.Deliveries.Where(x => x.QuantityToRelease > 0).Sum(c => c.QuantityToRelease); //suma ilosci do zdjecia razem

                                    // Whatever is not covered by deliveries goes on a plain line
                                    // without a delivery. For example, releasing 10 with
                                    // deliveries taking 3 and 4 gives a plain line of 3 plus two
                                    // delivery lines of 3 and 4. If the deliveries cover 10 or
                                    // more, no plain line is created.
                                    var fromMainDocByQty = qtyToRelease - sumQtyToDeliveries;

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

                                        // The counter only advances when a line is actually added,
                                        // so positions stay consecutive.
                                        i++;
                                    }

                                    // One position per delivery with something to release.
                                    // CreateDocument caps each one at the BOM line's total release
                                    // quantity.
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

                            // Integration status is checked only after all lines are built in
                            // memory, but before anything is sent. A throwing status check is
                            // reported differently (NoIntegration) from a status that reports not
                            // working (IntegrationInitialization).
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

                            // Positions were numbered per warehouse, so after grouping by
                            // warehouse the DocumentLP values within a group match the numbering
                            // sent to the ERP.
                            var inventoryGroup = inventoryDocuments.GroupBy(c => c.InventoryID);

                            foreach (var inventory in inventoryGroup)
                            {
                                // One context per warehouse document, used only for the price
                                // lookups below.
                                using (var db = new ProductionDbContext())
                                {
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

                                        // The integration model expects the single delivery also
                                        // in the Deliveries list.
                                        inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                                        inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);

                                        inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                                    }

                                    // Whether the issue goes to the buffer is read from the
                                    // issue-specific setting.
                                    var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUETOBUFOR);
                                    // A missing receipt id looks up -1, and a missing receipt
                                    // gives group 0.
                                    var receiptGroup =
                                        _unitOfWork.ProductionReceipts.Get((int)(_orderRepository.SelectedOrder
                                            .ReceiptID ?? -1))?.ReceiptGroup ?? 0;
                                    // Documents are posted one warehouse at a time. A failure
                                    // returns at once, so warehouses posted earlier stay in the
                                    // ERP while none of the lines are saved locally.
                                    var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                        DatabaseConnectionSupplier.SAConnectionString,
                                        inventoryDocument,
                                        order.ID, order.DocNumber, "PMF",
                                        canBuffor,
                                        0,
                                        "",
                                        receiptGroup);

                                    var successfulResult = createResult as Success;

                                    if (successfulResult != null)
                                    {
                                        var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                                        if (issueDocumentInfo != null)
                                        {
                                            // The ERP reports, for each position number it
                                            // accepted, the created line's id and values. Only
                                            // positions of this warehouse's group are matched.
                                            foreach (var lpToPositionIdTuple in issueDocumentInfo.LpToPositionInfoList)
                                            {
                                                var modelFromPackage =
                                                    inventory.FirstOrDefault(c => c.DocumentLP == lpToPositionIdTuple.Item1);
                                                if (modelFromPackage != null)
                                                {
                                                    modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                                    modelFromPackage.DocumentDate = DateTime.Now;
                                                    modelFromPackage.StockDocLineID = lpToPositionIdTuple.Item2.DocumentPositionId;
                                                    modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                                    // Only matched lines are marked Done. Lines left at
                                                    // status 0 are dropped before saving.
                                                    modelFromPackage.Status = (int)DocumentStates.Done;
                                                    modelFromPackage.ItemPrice = lpToPositionIdTuple.Item2.ItemPrice;
                                                    modelFromPackage.DocLineValue = lpToPositionIdTuple.Item2.DocLineValue;
                                                }
                                            }

                                            // The raw result is collected in a list, but this list
                                            // is not part of the returned value.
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
                                        var unsuccessfulResult = createResult as Error;

                                        if (unsuccessfulResult != null)
                                        {
                                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                                unsuccessfulResult.Message, ""),
                                                null);
                                        }
                                        
                                        return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                            _languageManager.CommonManager.DocumentCreationError, ""), null);
                                    }
                                }
                            }

                            // Drops lines the ERP did not confirm, so only posted lines are
                            // written to the database.
                            foreach (var deleteModel in inventoryDocuments.Where(c => c.Status == 0).ToList())
                            {
                                inventoryDocuments.Remove(deleteModel);
                            }

                            // If saving fails, execution falls through to the OperationError
                            // return at the end, even though the ERP documents already exist.
                            if (_documentsService.AddDocumentToDatabase(inventoryDocuments))
                            {
                                // Resetting the grid is best effort; any exception is swallowed so
                                // a successful posting still reports success.
                                try
                                {
                                    // Clears the selection and the release quantities so the same
                                    // quantities cannot be posted a second time. Lines erased in
                                    // HM are left untouched.
                                    foreach (var x in order.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                                    {
                                        x.QuantityToRelease = 0;
                                        x.IsSelected = false;
                                    }

                                    // Reloads the computed values for the remaining lines after
                                    // the posting.
                                    _bomRepository.GetValuesForItems(order.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());
                                    // Reassigns the order so anything bound to the selected order
                                    // picks up the change.
                                    _orderRepository.SelectedOrder = order;
                                }
                                catch (Exception)
                                {
                                }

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

                    // Reached only when saving to the database returns false.
                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                        _languageManager.CommonManager.OperationError, ""), null);
                }
                catch (Exception)
                {
                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                        _languageManager.CommonManager.OperationError, ""), null);
                }
            }, BomServiceMethod.CreateIssueDocument, param);
        }

        /// <summary>
        /// Builds correction lines against earlier issue lines of the selected order, based on the
        /// correction documents returned by the documents service. It posts them per warehouse,
        /// saving the local correction record inside the ERP transaction scope, and then stores the
        /// lines. Positive quantities extend an issue and negative ones reduce it.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateIncomeCorrection(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                var issueCorrectionCreated = false;
                FeedbackMessage issueCorrection = null;

                // Only BOM lines that have at least one issue record whose status is not 10 take
                // part.
                var bomItems = _orderRepository.SelectedOrder.BomItems.Where(x => x.ProductionInventory.Any(z => z.Status != 10)).ToList();
                var issueCorrectionDocType = _documentsService.GetInventoryDocumentType(DockType.Issue, _orderRepository.SelectedOrder.OrderType.ID);
                var issueCorrectionDocumentList = new List<ProductionInventory>();

                if (bomItems.Any())
                {
                    // ilosc po odjeciu od zaksiegowanych ponizszych typow dokumentów
                    var quantityToCorrection = bomItems.Sum(c => c.CorrectionQuantity);

                    // Pairs of (quantity issued on a posted position, stock document id). Their
                    // order is what ties each entry to the list of correction documents below by
                    // index.
                    var quantityToCorrectTest = new List<Tuple<double, int?>>();

                    // Records are grouped by position number across all BOM lines, so one group
                    // may span several documents. The stock document id is taken from the group's
                    // first record that has an ERP line.
                    var productionInventories = bomItems.SelectMany(x => x.ProductionInventory)
                        .GroupBy(c => c.DocumentLP, (p, k) => new
                        {
                            DocumentLP = p,
                            Invs = k,
                        });


                    foreach (var pr in productionInventories)
                    {
                        var fistNotCorrected = pr.Invs.FirstOrDefault(x => x.StockDocLineID != 0);
                        if (fistNotCorrected != null)
                        {
                            // Records marked as print wizard entities are left out of the quantity
                            // sum.
                            quantityToCorrectTest.Add(new Tuple<double, int?>(pr.Invs.Where(x => !(x is IPrintWizardEntity && ((IPrintWizardEntity)x).IsPrintWizard)).Sum(c => (double)(c.QTY ?? 0)), fistNotCorrected.StockDocumentID));
                        }
                    }

                    // Entries with a zero quantity are not passed on. Because the list below is
                    // still indexed against the unfiltered list, the two stay aligned only while
                    // no entry is zero.
                    var issueDocsToCorrectionDocumentsTuple = _documentsService.GetCorrectionDocuments(quantityToCorrectTest.Where(c => !c.Item1.Equals(0.0)), _settingsService.AppSettings.GeneralSettings.GeneralSettingAbilityToCorrectPostedDocuments);

                    // Item1 is the correction descriptor, reused for every warehouse. Item2 holds
                    // one issue-document state for each quantity entry that was passed.
                    if (issueDocsToCorrectionDocumentsTuple.Item1 != null && issueDocsToCorrectionDocumentsTuple.Item2.Any())
                    {
                        issueCorrection = issueDocsToCorrectionDocumentsTuple.Item1;

                        for (var i = 0; i < issueDocsToCorrectionDocumentsTuple.Item2.Count; i++)
                        {
                            var issueDoc = issueDocsToCorrectionDocumentsTuple.Item2[i];

                            // Ids of every BOM line that takes part; the same for each iteration.
                            var bomLinesIds = bomItems.Select(x => x.Id).ToList();

                            // Issue records of the i-th stock document that are not print wizard
                            // entities, do not have status 10, and belong to a BOM line that takes
                            // part.
                            var productionInventoriesToCorrect = bomItems.SelectMany(x => x.ProductionInventory).Where(c => !(c is IPrintWizardEntity && ((IPrintWizardEntity)c).IsPrintWizard) && c.Status != 10 && bomLinesIds.Contains(c.BOMLineID ?? 0) && c.StockDocumentID == quantityToCorrectTest[i].Item2);
                            var issuedBomLines = productionInventoriesToCorrect.ToList();

                            foreach (var bomItem in _orderRepository.SelectedOrder.BomItems.Where(c => issuedBomLines.Any(i => i.BOMLineID == c.Id)))
                            {
                                // Difference between what the issue document has used and what is
                                // still available. A positive value reduces the issued quantity; a
                                // negative value adds to it.
                                var correctionQty = issueDoc.UtilizedQuantity - issueDoc.AvailableQuantity;
                                // Ceiling for reducing this line: records not in status 8 or 9
                                // with correction type 0 or 2.
                                var maxQty = bomItem.ProductionInventory.Any() ? bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)).Sum(c => (double)(c.QTY ?? 0)) : 0;
                                var addQtyToCorrect = 0.0;
                                // For example, with a difference of 5 and a ceiling of 8, all 5 is
                                // taken here and nothing remains for the later steps.
                                if (maxQty >= correctionQty)
                                {
                                    addQtyToCorrect = correctionQty;
                                    correctionQty = 0;
                                }
                                else 
                                {
                                    addQtyToCorrect = maxQty;
                                    correctionQty = addQtyToCorrect - correctionQty;
                                }

                                var maxQtyInventory = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)).Sum(c => (double)(c.QTY ?? 0));
                                if (addQtyToCorrect > 0)
                                {
                                    if (maxQtyInventory >= addQtyToCorrect)
                                    {
                                        // Walks the qualifying records in order, writing a
                                        // negative correction for each. A record smaller than the
                                        // remainder is reversed in full; otherwise the remainder
                                        // is taken. The remainder is reduced by the record's full
                                        // quantity each time, so once it reaches zero or below the
                                        // next records get corrections of zero or positive
                                        // quantity, and zero lines are dropped later.
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                        {
                                            var corrected = (double)inventoryDocument.QTY;
                                            // ilosc do skorygowania jest wieksza od zaksiegowanych (podlegajacych korekcie) - ustawienie jako max ilosc do skorygowania
                                            if (corrected < addQtyToCorrect)
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                addQtyToCorrect = addQtyToCorrect - corrected;
                                            }
                                            else
                                            {
                                                var tmpIssueCorrectionDoc =
                                                    CreateIssueCorrectionDocument(addQtyToCorrect * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);

                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                addQtyToCorrect = addQtyToCorrect - corrected;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (maxQtyInventory < addQtyToCorrect)
                                        {
                                            // When the ceiling is below the amount, only records
                                            // smaller than the remaining amount are reversed; the
                                            // rest are left as they are.
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                            {
                                                var corrected = (double)inventoryDocument.QTY;
                                                if (corrected < addQtyToCorrect)
                                                {
                                                    var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                    issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                    addQtyToCorrect = addQtyToCorrect - corrected;
                                                }
                                                else
                                                {
                                                    //If maxQtyInventory is less then addQtyToCorrect then issue doc is not fully reserved (utilizedQuantity-available>inventoryalllqty) -- eg. there have been adde new document correcting this issue doc
                                                }
                                            }
                                        }
                                    }
                                }

                                // Ceiling for this step counts every correction type except 1,
                                // while the records walked below are only those with type 0 or 2.
                                var maxQtyToUseToUtilized = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && a.CorrectionType != 1).Sum(c => (double)(c.QTY ?? 0));
                                if (correctionQty > 0)
                                {
                                    if (maxQtyToUseToUtilized >= correctionQty)
                                    {
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                        {
                                            var corrected = (double)inventoryDocument.QTY;
                                            if (corrected < correctionQty)
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);

                                                correctionQty = correctionQty - corrected;
                                            }
                                            else
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(correctionQty * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                correctionQty = correctionQty - corrected;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (maxQtyToUseToUtilized < correctionQty)
                                        {
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                            {
                                                var corrected = (double)inventoryDocument.QTY;
                                                if (corrected < correctionQty)
                                                {
                                                    var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                    issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);

                                                    correctionQty = correctionQty - corrected;
                                                }
                                                else
                                                {
                                                    //If maxQtyToUseToUtilized is less then correctionQty then issue doc is not fully reserved (utilizedQuantity-available>inventoryalllqty) -- eg. there have been adde new document correcting this issue doc
                                                }
                                            }
                                        }
                                    }
                                }

                                // Ceiling for extending counts every correction type except 2.
                                var maxQtyToUseToExtend = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && a.CorrectionType != 2).Sum(c => (double)(c.QTY ?? 0));
                                // A negative amount extends the issue. The extension is written
                                // against original (non-correction) records with correction type 0
                                // or 1, as positive quantities.
                                if (correctionQty < 0)
                                {
                                    if (maxQtyToUseToExtend > Math.Abs(correctionQty))
                                    {
                                        var remainingQty = Math.Abs(correctionQty);
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.IsCorrection == false && a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 1)))
                                        {
                                            var corrected = Math.Abs((double)inventoryDocument.QTY);

                                            // The last record needed takes only what is left, and
                                            // the walk stops there.
                                            if (corrected >= remainingQty)
                                            {
                                                correctionQty = correctionQty + (-1) * corrected;

                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(remainingQty, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                break;
                                            }
                                            else
                                            {
                                                correctionQty = correctionQty + (-1) * corrected;
                                                remainingQty -= corrected;

                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(corrected, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the ceiling does not exceed the amount, every
                                        // qualifying original record is extended by its full
                                        // quantity.
                                        if (maxQtyToUseToExtend <= Math.Abs(correctionQty))
                                        {
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.IsCorrection == false && a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 1)))
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)inventoryDocument.QTY, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Drops zero-quantity lines that the walks above can produce, so they are
                        // never sent to the ERP.
                        issueCorrectionDocumentList = issueCorrectionDocumentList.Where(c => c.QTY != 0).ToList();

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

                        var issueCorrectionDocumentListGrouped = issueCorrectionDocumentList.GroupBy(c => c.InventoryID);

                        foreach (var incCorrection in issueCorrectionDocumentListGrouped)
                        {
                            // ReceiptID.Value throws when the order has no receipt id; the
                            // exception is not caught here.
                            var receiptGroup = _unitOfWork.ProductionReceipts.Get(_orderRepository.SelectedOrder.ReceiptID.Value)?.ReceiptGroup ?? 0;
                            var inventoryDocument = new Manufacturing.Integration.Model.InventoryDocument
                            {
                                InventoryCode = _inventoryService.GetErpSiteCodeById(incCorrection.Key),
                                DocumentType = issueCorrectionDocType.Code,
                                ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments()
                                            ? _userRepository.SelectedUser.Code
                                            : "",
                                OrderInfo = $"{_orderRepository.SelectedOrder.OrderType.Type}{_orderRepository.SelectedOrder.DocNumber}",
                            };

                            foreach (var documentPostion in incCorrection)
                            {
                                decimal price = 0;
                                // Lines without a delivery keep a price of 0 and run no query.
                                if (documentPostion.DeliveryID != null)
                                {
                                    using var db = new ProductionDbContext();
                                    price = (decimal)db.Database.SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion.DeliveryID).FirstOrDefault();
                                }

                                InventoryDocumentPosition inventoryDocumentPosition = new InventoryDocumentPosition()
                                {
                                    Quantity = documentPostion.QTY ?? 0,
                                    Price = price,
                                    ProductCode = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemCode,
                                    ProductName = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemName,
                                    ProductId = (int)documentPostion.ItemID,
                                    BOMLineID = (int)(documentPostion.BOMLineID ?? -1),
                                    UnitOfMeasure = documentPostion.UoM,
                                    Delivery = new IntegrationDelivery
                                    {
                                        DeliveryId = (int)(documentPostion.DeliveryID ?? 0),
                                        DeliveryName = documentPostion.Attribute1,
                                        Quantity = documentPostion.QTY ?? 0,
                                        Price = price,
                                        SiteId = (int)(incCorrection.Key ?? -1)
                                    },
                                };

                                inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                                inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);
                                inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                            }


                            // For storno or correction descriptors with a failure reason, the
                            // document is posted with the kind "FK".
                            if (issueCorrection is ExportDocStornoFunc || issueCorrection is ExportDocCorrectionFunc)
                            {
                                var failReason = CorrectionServices.GetCorrectionFailReason(issueCorrection);
                                if (!string.IsNullOrEmpty(failReason))
                                    inventoryDocument.PzCountKind = "FK";
                            }

                            // Corrections use their own buffer setting, separate from the issue
                            // setting.
                            var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);

                            var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                                    DatabaseConnectionSupplier.SAConnectionString,
                                                    inventoryDocument,
                                                    makeInventoryDocumentParam.Order.ID, makeInventoryDocumentParam.Order.DocNumber, "PMF",
                                                    canBuffor,
                                                    0,
                                                    "",
                                                    receiptGroup,
                                                    null,
                                                    scope =>
                                                    {
                                                        // A separate context, configured without the SA
                                                        // requirements, whose connection is opened by hand
                                                        // because the transaction is started on the raw
                                                        // connection.
                                                        using var db = new ProductionDbContext(configureForSaRequirements: false);
                                                        if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                                                        {
                                                            db.Database.Connection.Open();
                                                        }
                                                        var transaction = db.Database.Connection.BeginTransaction();
                                                        if (transaction == null)
                                                        {
                                                            throw new Exception("DB Transaction is null.");
                                                        }
                                                        scope.AddAction(() => transaction.Rollback());
                                                        scope.AddAction(() => db.Database.Connection.Close());
                                                        scope.AddAction(() => transaction.Dispose());
                                                        // Any error or warning from saving the issues aborts
                                                        // the scope by throwing. The message is also kept in
                                                        // a field.
                                                        SaveIssues(db, out List<WarehouseAddDocResult> errors);
                                                        _message = errors.ToErrorWarningString();
                                                        if (_message != "")
                                                        {
                                                            throw new Exception(_message);
                                                        }
                                                        ((ISaRepository)_unitOfWork.DocumentCorrections).Add(issueCorrection as DocumentCorrection);
                                                        transaction.Commit();
                                                        scope.Commit();
                                                        db.Database.Connection.Close();
                                                    });

                            var successfulResult = createResult as Success;

                            if (successfulResult != null)
                            {
                                var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                                if (issueDocumentInfo != null)
                                {
                                    // Posted positions are matched back to the correction lines by
                                    // position number. Every correction line is built with
                                    // position 0.
                                    foreach (var modelFromPackage in incCorrection)
                                    {
                                        var documentPosition = issueDocumentInfo.LpToPositionInfoList.FirstOrDefault(p => ((ProductionInventory)modelFromPackage).DocumentLP == p.Item1);
                                        if (documentPosition != null)
                                        {
                                            modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                            modelFromPackage.DocumentDate = DateTime.Now;
                                            modelFromPackage.StockDocLineID = documentPosition.Item2.DocumentPositionId;
                                            modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                            modelFromPackage.Status = (int)DocumentStates.Done;
                                            ((ProductionInventory)modelFromPackage).ItemPrice = documentPosition.Item2.ItemPrice;
                                            ((ProductionInventory)modelFromPackage).DocLineValue = documentPosition.Item2.DocLineValue;
                                        }
                                    }

                                    // Set once any warehouse document is created. A later failure
                                    // still returns an error, without the local save below.
                                    issueCorrectionCreated = true;
                                }
                                else
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        _languageManager.CommonManager.DocumentCreationError, ""), null);
                                }
                            }
                            else
                            {
                                var unsuccessfulResult = createResult as Error;

                                if (unsuccessfulResult != null)
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        unsuccessfulResult.Message, ""),
                                        null);
                                }

                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    _languageManager.CommonManager.DocumentCreationError, ""), null);
                            }
                        }

                        // Lines the ERP did not confirm keep status 0 and are not stored.
                        foreach (var deleteModel in issueCorrectionDocumentList.Where(c => c.Status == 0).ToList())
                        {
                            issueCorrectionDocumentList.Remove(deleteModel);
                        }

                        // When nothing was posted but a correction descriptor exists, a
                        // partial-success message is returned. The amount is the sum of the lines'
                        // correction quantities, and no lines are returned.
                        if (!issueCorrectionCreated)
                        {
                            if (issueCorrection == null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(
                                        false,
                                        _languageManager.CommonManager.OperationError, ""), null);
                            }

                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(
                                    true,
                                    string.Format(_languageManager.CommonManager.CreatedPartialSelectedCorrectionDocuments,
                                        quantityToCorrection), ""), null);
                        }

                        if (_documentsService.AddDocumentToDatabase(issueCorrectionDocumentList))
                        {
                            try
                            {
                                foreach (var x in _orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                                {
                                    x.QuantityToRelease = 0;
                                    x.IsSelected = false;
                                }

                                _bomRepository.GetValuesForItems(_orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());
                            }
                            catch (Exception)
                            {
                            }

                            if (issueCorrection == null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(
                                        false,
                                        _languageManager.CommonManager.OperationError, ""), null);
                            }

                            // The message depends on the descriptor type: joint for a correction
                            // function, charge for anything else.
                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(
                                    true,
                                    issueCorrection is ExportDocCorrectionFunc ?
                                        string.Format(_languageManager.CommonManager.CreatedJointSelectedCorrectionDocuments, quantityToCorrection) :
                                        string.Format(_languageManager.CommonManager.CreatedChargeSelectedCorrectionDocuments, quantityToCorrection), ""), issueCorrectionDocumentList.Cast<dynamic>().ToList());
                        }
                    }
                    
                    // Reached when no correction documents came back, or when saving to the
                    // database fails.
                    return new Tuple<FeedbackMessage, List<dynamic>>(
                        new FeedbackMessage(
                            false,
                            _languageManager.CommonManager.OperationError, ""), null);
                }
                
                return new Tuple<FeedbackMessage, List<dynamic>>(
                    new FeedbackMessage(
                        false,
                        _languageManager.CommonManager.NoProductsAreIndicated, ""), null);
            }, BomServiceMethod.CreateIncomeCorrection, makeInventoryDocumentParam);
        }

        /// <summary>
        /// Reverses in full every issue record of the selected order whose status is not 8,
        /// provided its quantity is positive, and posts the reversals per warehouse. Unlike the
        /// regular correction, no correction descriptor is saved.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateTrashIncomeCorrection(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                var issueCorrectionCreated = false;
                // Same selection of BOM lines as the regular correction.
                var bomItems = _orderRepository.SelectedOrder.BomItems.Where(x => x.ProductionInventory.Any(z => z.Status != 10)).ToList();
                var issueCorrectionDocType = _documentsService.GetInventoryDocumentType(DockType.Issue, _orderRepository.SelectedOrder.OrderType.ID);
                var issueCorrectionDocumentList = new List<ProductionInventory>();

                if (bomItems.Any())
                {
                    var inventoryNotCorrectedDocument = bomItems.SelectMany(c => c.ProductionInventory.Where(a => a.Status != 8)).ToList();

                    foreach (var inventoryDocument in inventoryNotCorrectedDocument)
                    {
                        var qtyToUseInTrashCorrection = ((ProductionInventory)inventoryDocument).QTY;

                        // Records with a null, zero or negative quantity, including earlier
                        // negative corrections, get no reversal.
                        if (qtyToUseInTrashCorrection > 0)
                        {
                            // A record whose BOM line is not among the selected lines is skipped.
                            var bomItem = bomItems.FirstOrDefault(i => i.Id == inventoryDocument.BOMLineID);

                            if (bomItem != null)
                            {
                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)((ProductionInventory)inventoryDocument).QTY * (-1),
                                                                                  (ProductionInventory)inventoryDocument,
                                                                                  issueCorrectionDocType,
                                                                                  _orderRepository.SelectedOrder, bomItem);
                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                            }
                        }
                    }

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

                    var issueCorrectionDocumentListGrouped = issueCorrectionDocumentList.GroupBy(c => c.InventoryID);

                    foreach (var incCorrection in issueCorrectionDocumentListGrouped)
                    {
                        // ReceiptID.Value throws when the order has no receipt id.
                        var receiptGroup = _unitOfWork.ProductionReceipts.Get(_orderRepository.SelectedOrder.ReceiptID.Value)?.ReceiptGroup ?? 0;
                        var inventoryDocument = new Manufacturing.Integration.Model.InventoryDocument
                        {
                            InventoryCode = _inventoryService.GetErpSiteCodeById(incCorrection.Key),
                            DocumentType = issueCorrectionDocType.Code,
                            ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments()
                                        ? _userRepository.SelectedUser.Code
                                        : "",
                            OrderInfo = $"{_orderRepository.SelectedOrder.OrderType.Type}{_orderRepository.SelectedOrder.DocNumber}",
                        };

                        foreach (var documentPostion in incCorrection)
                        {
                            decimal price = 0;
                            if (documentPostion.DeliveryID != null)
                            {
                                using var db = new ProductionDbContext();
                                price = (decimal)db.Database.SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion.DeliveryID).FirstOrDefault();
                            }

                            InventoryDocumentPosition inventoryDocumentPosition = new InventoryDocumentPosition()
                            {
                                Quantity = documentPostion.QTY ?? 0,
                                Price = price,
                                ProductCode = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemCode,
                                ProductName = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemName,
                                ProductId = (int)documentPostion.ItemID,
                                BOMLineID = (int)(documentPostion.BOMLineID ?? -1),
                                UnitOfMeasure = documentPostion.UoM,
                                Delivery = new IntegrationDelivery
                                {
                                    DeliveryId = (int)(documentPostion.DeliveryID ?? 0),
                                    DeliveryName = documentPostion.Attribute1,
                                    Quantity = documentPostion.QTY ?? 0,
                                    Price = price,
                                    SiteId = (int)(incCorrection.Key ?? -1)
                                },
                            };

                            inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                            inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);
                            inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                        }

                        var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);

                        // Posted without the transaction callback, so nothing is saved locally
                        // until AddDocumentToDatabase below.
                        var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                                DatabaseConnectionSupplier.SAConnectionString,
                                                inventoryDocument,
                                                makeInventoryDocumentParam.Order.ID, makeInventoryDocumentParam.Order.DocNumber, "PMF",
                                                canBuffor,
                                                0,
                                                "",
                                                receiptGroup);

                        var successfulResult = createResult as Success;

                        if (successfulResult != null)
                        {
                            var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                            if (issueDocumentInfo != null)
                            {
                                foreach (var modelFromPackage in incCorrection)
                                {
                                    var documentPosition = issueDocumentInfo.LpToPositionInfoList.FirstOrDefault(p => ((ProductionInventory)modelFromPackage).DocumentLP == p.Item1);

                                    if (documentPosition != null)
                                    {
                                        modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                        modelFromPackage.DocumentDate = DateTime.Now;
                                        modelFromPackage.StockDocLineID = documentPosition.Item2.DocumentPositionId;
                                        modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                        modelFromPackage.Status = (int)DocumentStates.Done;
                                        ((ProductionInventory)modelFromPackage).ItemPrice = documentPosition.Item2.ItemPrice;
                                        ((ProductionInventory)modelFromPackage).DocLineValue = documentPosition.Item2.DocLineValue;
                                    }
                                }

                                issueCorrectionCreated = true;
                            }
                            else
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    _languageManager.CommonManager.DocumentCreationError, ""), null);
                            }
                        }
                        else
                        {
                            var unsuccessfulResult = createResult as Error;

                            if (unsuccessfulResult != null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    unsuccessfulResult.Message, ""),
                                    null);
                            }

                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                _languageManager.CommonManager.DocumentCreationError, ""), null);
                        }
                    }

                    foreach (var deleteModel in issueCorrectionDocumentList.Where(c => c.Status == 0).ToList())
                    {
                        issueCorrectionDocumentList.Remove(deleteModel);
                    }

                    // When there was nothing to reverse, the grouping is empty and the result is
                    // OperationError.
                    if (!issueCorrectionCreated)
                    {
                        return new Tuple<FeedbackMessage, List<dynamic>>(
                            new FeedbackMessage(
                                false,
                                _languageManager.CommonManager.OperationError, ""), null);
                    }

                    if (_documentsService.AddDocumentToDatabase(issueCorrectionDocumentList))
                    {
                        try
                        {
                            foreach (var x in _orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                            {
                                x.QuantityToRelease = 0;
                                x.IsSelected = false;
                            }

                            _bomRepository.GetValuesForItems(_orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());

                        }
                        catch (Exception)
                        {
                        }

                        // The message is passed as is, without the quantity formatting used by the
                        // regular correction.
                        return new Tuple<FeedbackMessage, List<dynamic>>(
                            new FeedbackMessage(
                                true,
                                _languageManager.CommonManager.CreatedChargeSelectedCorrectionDocuments, ""), issueCorrectionDocumentList.Cast<dynamic>().ToList());
                    }

                    return new Tuple<FeedbackMessage, List<dynamic>>(
                        new FeedbackMessage(
                            false,
                            _languageManager.CommonManager.OperationError, ""), null);
                }
                return new Tuple<FeedbackMessage, List<dynamic>>(
                    new FeedbackMessage(
                        false,
                        _languageManager.CommonManager.NoProductsAreIndicated, ""), null);
            }, BomServiceMethod.CreateTrashIncomeCorrection, makeInventoryDocumentParam);
        }

        /// <summary>
        /// Builds an unsaved correction line that points at the given issue record by its document
        /// number, stock document id, position and ERP line. The quantity is signed: negative
        /// reduces and positive extends. The line starts at status 0 and position 0, and the ERP
        /// assigns the real position when it is posted.
        /// </summary>
        public ProductionInventory CreateIssueCorrectionDocument(double qtyToCorrection, ProductionInventory inventoryDocument,
            VExtStockDocTypes issueDocCorrectionType, Order order, BomItem bomItem)
        {
            return Executor.ExecuteMethod(() =>
            {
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
        /// Builds an unsaved issue line for a BOM line at position i. With a delivery, the quantity
        /// is the smaller of the delivery's and the BOM line's release quantity. Without one, the
        /// quantity is the supplied qtyToRelease, which may be null.
        /// </summary>
        public ProductionInventory CreateDocument(VExtStockDocTypes inventoryDocumentType, string documentGuid,
         BomItem bomItem, Delivery delivery, int i, decimal? qtyToRelease = null)
        {
            return Executor.ExecuteMethod(() =>
            {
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
