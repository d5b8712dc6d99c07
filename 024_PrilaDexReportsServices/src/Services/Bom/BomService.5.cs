/*
 * Issues quantity corrections for the selected order's BOM lines: it validates the request, then
 * walks each line's existing issue positions from newest to oldest and splits the requested
 * correction across them. The resulting correction positions are grouped per warehouse and per
 * corrected document, and each group is sent as one correction document to the integration
 * service. Returned document numbers and line ids are written back onto the in-memory positions,
 * which are saved together only after every group has succeeded. Any failure returns immediately
 * with a false message and a null list; on success the order's BOM quantities are reset and
 * reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.ILanguage;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;
using Common = Symfonia.MF.Reports.Common.Defs;
using PrilaDex.Manufacturing.Common;
using ProductionDbContext = Symfonia.MF.Reports.Data.DbContext.ProductionDbContext;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        public Tuple<FeedbackMessage, List<object>> MakeIssueCorrection(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            // Collects the ReturnValue of each correction document the integration service
            // creates, returned to the caller only on full success.
            List<object> listObjects = new List<object>();
            // Starts the message that lists items for which no correction could be made; it is
            // used only if saving to the database fails.
            var manyDocsMessage = (_languageManager.CommonManager.DocumentsForMaterials ?? "") + ": ";
           
            var issueCorrectionsPositions = new List<Symfonia.MF.Reports.Entities.ProductionInventory>();
            // Only lines with a positive correction quantity take part; if none qualify, the outer
            // else returns the NoItemsToCorrect message without touching the database.
            var bomItemsWthCorrections = makeInventoryDocumentParam.BomItems.Where(x => x.IsQtyToCorrectionGreaterThanZero).ToList();
            if (bomItemsWthCorrections.Any())
            {
                // The issue document type depends on the selected order's type; without one, no
                // correction document can be built, so the method stops before any work is done.
                var extDocTypesIssu = _documentsService.GetInventoryDocumentType(DockType.Issue,_orderRepository.SelectedOrder.OrderType.ID);
                if (extDocTypesIssu == null)
                {
                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.NotConfiguredTypeInIssueDocument ?? "", "", false), null); 
                }
                // Each line's warehouse is checked before anything is created, so a single
                // warehouse the user may not access rejects the whole request; ERPUserID.Value
                // requires the selected user to have an ERP id.
                foreach (var warehouseId in bomItemsWthCorrections.Select(c => c.SelectedInventory.InventoryID).ToList())
                {
                    if (!_permissionService.HasUserPermissionToInventory(_userRepository.SelectedUser.ERPUserID.Value, warehouseId))
                    {

                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.NoPermissionSystemUserToInventory, "", false), null); 
                    }
                }
                using (ProductionDbContext db = new ProductionDbContext())
                {
                   
                    foreach (var bomItem in bomItemsWthCorrections)
                    {
                        // Loads this BOM line's positions with kind 76 and status 10, newest
                        // first, so corrections are taken from the most recent issues before older
                        // ones.
                        var positionsToCorrection = db.ProductionInventorys
                            .Where(document =>
                                document.StockDocKind == 76 && document.BOMLineID == bomItem.Id && document.Status == 10).OrderByDescending(x=>x.Id).ToList(); //all issue positions from this BOMTree
                        // Remaining amount to spread over the positions; it is reduced by each
                        // share assigned below.
                        var qtyToCorrection = bomItem.QtyToCorrection;
                        foreach (var inventoryDocument in  positionsToCorrection.ToList().OrderByDescending(c => c.Id))
                        {
                            try
                            {
                                // Refreshes the entity from the database so the quantities and
                                // corrections used below are current; if the reload throws, the
                                // already loaded values are kept.
                                db.Entry(inventoryDocument).Reload();
                            }
                            catch (Exception e)
                            {
                                // ignored
                            }
                            // Existing corrections of a position are the rows pointing to it
                            // through ParentDocId with IsCorrection set; their quantities are
                            // negative, so their sum is added to QTY to get what is still
                            // correctable.
                            var correctionQtys = db.ProductionInventorys.Where(c => c.ParentDocId == inventoryDocument.Id && c.IsCorrection == true)
                                .ToList();
                            var sumCorectionQtys = correctionQtys.Sum(v => v.QTY);
                            //if current position has corrections (issue corrections) we do not correct it again, 
                            if (sumCorectionQtys != null &&(inventoryDocument.QTY - (decimal)Math.Abs((double)sumCorectionQtys.Value) <= 0
                                                            ))
                            {
                               //skip
                            }
                            else
                            {
                                // The break sits inside the else, so it stops the loop at the
                                // first not-yet-fully-corrected position once nothing is left to
                                // spread.
                                if (qtyToCorrection <= 0) break;
                                // Example: QTY 4 with corrections summing -1 gives qtyLeft 3; with
                                // no corrections qtyLeft is simply QTY.
                                var qtyLeft =   sumCorectionQtys.HasValue? (double)(inventoryDocument.QTY+ sumCorectionQtys).Value :  (double)inventoryDocument.QTY.Value;
                                if (qtyLeft <= 0) continue;
                               

                                var qtyToCorrectionPosition = 0.0;
                                // The share is the smaller of what remains and what the position
                                // still holds. Example: requested 5, newest position has 3 left,
                                // so it gets 3 and 2 remain; the next position with 3 left gets 2
                                // and the remainder reaches 0.
                                if (qtyLeft >= qtyToCorrection)
                                {
                                    qtyToCorrectionPosition = qtyToCorrection;
                                }
                                else
                                {
                                    qtyToCorrectionPosition = qtyLeft;
                                }

                                qtyToCorrection -= qtyToCorrectionPosition;
                                // The amount is passed negated, matching the negative sign of
                                // correction quantities summed above.
                                var doc = CreateIssueCorrectionDocument(
                                    -qtyToCorrectionPosition,
                                    inventoryDocument, extDocTypesIssu,
                                    _orderRepository.SelectedOrder,
                                    bomItem);
                                issueCorrectionsPositions.Add(doc);
                            }
                        }

                        // The list accumulates over all BOM lines, so an item's name is added only
                        // while no correction position exists for it or for any earlier line.
                        if (issueCorrectionsPositions.Count == 0)
                        {
                            manyDocsMessage += "\n" + bomItem.Product.ItemName;
                        }
                    }
                }

                // Positions are grouped by warehouse and then by the document they correct, so
                // each pair produces one correction document in the integration service.
                var docsWithPositions = issueCorrectionsPositions.GroupBy(c => c.InventoryID);
                using (ProductionDbContext db = new ProductionDbContext())
                {
                    foreach (var docWithPositions in docsWithPositions)
                    {
                        var grouped = docWithPositions.GroupBy(v => v.CorrectionToId);
                        foreach (var issue in grouped)
                        {
                            var inventoryDocument = new PrilaDex.Manufacturing.Integration.Model.InventoryDocument()
                            {
                                InventoryCode =  _inventoryService.GetErpSiteCodeById(docWithPositions.Key),
                                DocumentType = extDocTypesIssu.Code,
                            };
                            // The worker code is put on the document only when the setting asks
                            // for it; otherwise ReceivedBy is left empty.
                            inventoryDocument.ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments() ? _userRepository.SelectedUser.Code : "";
                            inventoryDocument.ContractorCode = makeInventoryDocumentParam.ContractorCode;
                            inventoryDocument.CorrectionToID = issue.Key; //parentDocId
                            foreach (var documentPostion in issue)
                            {
                                // Picks the stock document id used to look up the original line: a
                                // position without a parent uses its own StockDocumentID;
                                // otherwise the newest row sharing its ParentDocId is used,
                                // falling back to the parent row itself when that newest row has
                                // no StockDocumentID.
                                var id = documentPostion.ParentDocId == null
                                    ? documentPostion.StockDocumentID
                                    : (db.ProductionInventorys.OrderByDescending(x => x.Id)
                                        .FirstOrDefault(x => x.ParentDocId == documentPostion.ParentDocId)
                                        ?.StockDocumentID == null)
                                        ? db.ProductionInventorys.FirstOrDefault(x => x.Id == documentPostion.ParentDocId)
                                            ?.StockDocumentID
                                        : db.ProductionInventorys.OrderByDescending(x => x.Id).FirstOrDefault(x => x.ParentDocId == documentPostion.ParentDocId)
                                            ?.StockDocumentID;
                                var originalDocumentPostionDbId = id;
                                // Finds the id of the first hm.MZ row whose super matches that
                                // document id, with kompensata 0 and the corrected Lp; a null id
                                // is sent as DBNull so the query still runs.
                                var ilosc =
                                    db.Database.SqlQuery<int?>("select top 1 id from hm.MZ where super=@p0 and kompensata=0 and lp=@p1", originalDocumentPostionDbId ?? (object)DBNull.Value, documentPostion.CorrectionToLp).FirstOrDefault(); //kazda dokumentacja korygowanej pozycji
                                // Reads the quantity of that row; when no row is found
                                // FirstOrDefault yields 0, so OriginalQuantity becomes 0.
                                var originalQuantity = (decimal)db.Database.SqlQuery<double>("select top 1 ilosc from hm.MZ where id=@p0", ilosc ?? (object)DBNull.Value).FirstOrDefault();
                                // ToCorrectionQuantity is the original quantity plus the negative
                                // correction, clamped at zero. Example: original 10 and QTY -3
                                // give 7; original 2 and QTY -3 give 0.
                                inventoryDocument.DocumentPositions.Add(new Manufacturing.Integration.Model.InventoryDocumentPosition()
                                {
                                    Id = documentPostion.StockDocumentID,
                                    Quantity = documentPostion.QTY ?? 0,
                                    Price = documentPostion.ItemPrice,
                                    ProductName = bomItemsWthCorrections
                                        .FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID).Product.ItemName,
                                    ProductCode = bomItemsWthCorrections
                                        .FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID).Product.ItemCode,
                                    UnitOfMeasure = documentPostion.UoM,
                                    ProductId = documentPostion.ItemID.Value,
                                    BOMLineID = documentPostion.BOMLineID ?? -1,
                                    OriginalQuantity = originalQuantity,
                                    ToCorrectionQuantity = (originalQuantity + documentPostion.QTY)>0? (originalQuantity + documentPostion.QTY) ?? Decimal.Zero : Decimal.Zero,
                                    PositionCorrectionInfo = new PrilaDex.Manufacturing.Integration.Model.IntegrationPositionCorrectionInfo(
                                        IsAfterCorrection.Before)
                                    {
                                        Id = documentPostion.StockDocumentID,
                                        CorrectionToLp = documentPostion.CorrectionToLp,
                                        CorrectionType = Manufacturing.Integration.Model.Enums.CorrectionType.Quantity,
                                        Quantity = documentPostion.QTY ?? 0
                                    },

                                    IDPoz = id,
                                    IDPozKoryg = ilosc
                                });
                            }

                            // Whether the correction documents are created as buffered drafts
                            // comes from the issue-correction setting.
                            var correctionsToBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);
                            // The integration call receives the corrected document id (issue.Key)
                            // along with the order id and number; its result is Success, Error or
                            // something else, each handled below.
                            var results = GlobalIntegration.IntegrationService.CreateIssueCorrectionDocument(
                                Symfonia.MF.Reports.Data.DatabaseConnectionSupplier.SAConnectionString,inventoryDocument,
                                _orderRepository.SelectedOrder.ID,
                                "PMF",
                                _orderRepository.SelectedOrder.DocNumber, issue.Key,
                                correctionsToBuffor,"");
                            // Only a Success carrying an IssueDocumentInfo is accepted; any other
                            // outcome returns at once, so AddDocumentToDatabase is never reached,
                            // not even for groups that were already created.
                            if (results is Success issueCorrectionCreatedSuccess)
                            {
                                if (issueCorrectionCreatedSuccess.ReturnValue is IssueDocumentInfo issueDocument)
                                {
                                    foreach (var lpToPositionIdTuple in issueDocument.LpToPositionInfoList)
                                    {
                                        // Returned Lp values are matched to positions by
                                        // CorrectionToLp; positions without a match keep their
                                        // earlier values.
                                        var document = issue.FirstOrDefault(c => c.CorrectionToLp == lpToPositionIdTuple.Item1);
                                        if (document != null)
                                        {
                                            // These updates change the same entity objects held in
                                            // issueCorrectionsPositions, so they are what gets
                                            // saved later.
                                            document.DocumentNumber = issueDocument.DocumentNumber;
                                            document.DocumentDate = DateTime.Now;
                                            document.StockDocLineID = lpToPositionIdTuple.Item2.DocumentPositionId;
                                            document.StockDocumentID = issueDocument.StockDocumentId;
                                            document.Status = 10;
                                            document.ItemPrice = lpToPositionIdTuple.Item2.ItemPrice;
                                        }
                                    }

                                    // The document info is collected only after its positions have
                                    // been updated.
                                    listObjects.Add(issueCorrectionCreatedSuccess.ReturnValue);
                                }
                                else
                                { 
                                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.AddDocumentProblem ?? "", "", false), null);
                                }
                            }
                            else if (results is Error error)
                            {
                                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, error.Message, "", false), null); 
                            }
                            else
                            {
                                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.AddDocumentProblem+".", "", false), null); 
                                
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached when no BOM line has a positive correction quantity.
                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.NoItemsToCorrect, "", false), null);
            }

            // All correction positions of every group are saved in one call, only after every
            // integration document has succeeded.
            if (_documentsService.AddDocumentToDatabase(issueCorrectionsPositions))
            {
                // Lines in the NewBom state are left untouched; the others have both pending
                // quantities cleared before their values are reloaded from the repository.
                foreach (var product in _orderRepository.SelectedOrder.BomItems.Where(x=>x.BomItemState!=BomItemState.NewBom))
                {
                    
                    product.QuantityToRelease = 0;
                    product.QtyToCorrection=0; //is zeroing for correction all - refresh view
                    _bomRepository.GetValuesForBomItem(product);
                }

              



                // The success result carries the collected document infos in place of null.
                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentAddedCorrectly, "", false), listObjects);
            }
            else
            {
                // On a save failure the message lists the items collected earlier that received no
                // correction.
                manyDocsMessage += "\n" + _languageManager.CommonManager.WereCorrected+".";
                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, (_languageManager.CommonManager.AddDocumentProblem ?? "") + "\n" + (manyDocsMessage ?? ""), "", false), null);
            }
        }
    }
}
