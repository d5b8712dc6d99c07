using CommunityToolkit.Mvvm.ComponentModel;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepositories;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.ModelParams.BuffBomParams;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models.ViewModels.BuffBomViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;
using System.Security.Cryptography;
using static PrilaDex.Manufacturing.Core.ErpTables;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        /// <summary>
        /// Returns the feedback and a list of the document info objects returned by the integration
        /// service. The list is null on every failure path and holds at most one entry. Requests
        /// the DockType.Wz document type and sends the buffer flag taken from settings.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> AddIncomeCorrectionForProductionInventoryDocumentWithNewSerial(
            MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            // Multiplier used in OriginalQuantity below, so the correction record's QTY is
            // subtracted from the income quantity.
            int negative = -1;
            List<object> docs = new();

            // Validation runs first, but its result is only consulted after the permission check,
            // so a missing permission is reported even when validation would also fail.
            FeedbackMessage feedback =
                CanCreateIncomeCorrection(makeInventoryDocumentParam);

            // The nullable casts throw InvalidOperationException if the selected user has no
            // ERPUserID or the corrected document has no InventoryId.
            if (_permissionService.HasUserPermissionToInventory((int)_userRepository.SelectedUser.ERPUserID!, (int)makeInventoryDocumentParam.InventoryDocumentToCorrection.InventoryId!) == false)
            {
                return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: false,
                        _languageManager.CommonManager.NoPermissionSystemUserToInventory,
                        logTitle: "",
                        isVisibleInLog: false
                    ), null);
            }

            if (feedback.IsSuccess)
            {
                // Looks up the external document type configured for this order type. Without one
                // the correction cannot be typed, so the method stops with a configuration
                // message.
                VExtStockDocTypes? externalDocumentForCorrection =
               _documentsService
               .GetInventoryDocumentType(DockType.Wz, _orderRepository.SelectedOrder.OrderType.ID);
                if (externalDocumentForCorrection is null)
                    return new Tuple<FeedbackMessage, List<object>>(
                        new FeedbackMessage(
                            isSuccess: false,
                            _languageManager.CommonManager.NotConfiguredTypeInIncomeDocument ?? "",
                            logTitle: "",
                            isVisibleInLog: false
                        ), null);

                // The quantity and the correction record come from helpers elsewhere in
                // BomService. qty is passed with the null-forgiving operator, so a null is not
                // caught here.
                decimal? qty = GetQuantityCorrection(makeInventoryDocumentParam);

                ProductionInventory correctionDoc =
                    CreateIncomeCorrectionDocument(
                        externalDocumentForCorrection,
                        qty!,
                        _orderRepository.SelectedOrder,
                        makeInventoryDocumentParam.InventoryDocumentToCorrection);



                // The list holds the same correctionDoc reference, so the fields set after a
                // successful integration call are what AddDocumentToDatabase later saves.
                var items = new List<ProductionInventory>() { correctionDoc };

                // Header of the document sent to the external system. ReceivedBy holds the user
                // code only when the setting to show worker codes on documents is on; otherwise it
                // is an empty string.
                var inventoryDocumentToIntegration = new InventoryDocument()
                {
                    InventoryCode = _inventoryService.GetErpSiteCodeById(_orderRepository.SelectedOrder.SelectedSite.Id),
                    DocumentType = correctionDoc.ExternalType,
                    ContractorCode = makeInventoryDocumentParam.ContractorCode,
                    ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments() ? _userRepository.SelectedUser.Code : "",
                    CorrectionToID = correctionDoc.CorrectionToId
                };
                

                int? idPoz = null;
                int? idpozKoryg = null;

                using (var context = new ProductionDbContext())
                {
                    // docIdr is the stock document identifier the correction points at. It becomes
                    // IDPoz and also filters the line lookup below.
                    int? docIdr;
                    // A record without ParentDocId refers to its own stock document directly.
                    if (correctionDoc.ParentDocId == null)
                        docIdr = correctionDoc.StockDocumentID;
                    else
                    {
                        // Otherwise the newest record sharing the same ParentDocId (highest Id) is
                        // taken. If that record is missing or has no StockDocumentID, the parent
                        // record itself (Id equal to ParentDocId) supplies the identifier.
                        // Example: parent 40 with siblings 41 (StockDocumentID 900) and 42 (null);
                        // 42 is newest and its value is null, so parent 40's StockDocumentID is
                        // used.
                        var parent = context.ProductionInventorys
                            .OrderByDescending(x => x.Id)
                            .FirstOrDefault(x => x.ParentDocId == correctionDoc.ParentDocId);

                        if (parent?.StockDocumentID == null)
                        {
                            var SuperParent = context.ProductionInventorys
                                .FirstOrDefault(x => x.Id == correctionDoc.ParentDocId);

                            docIdr = SuperParent?.StockDocumentID;
                        }
                        else
                        {
                            // Runs the same newest-sibling query again, so docIdr takes the
                            // non-null StockDocumentID found above.
                            var prodInventory = context.ProductionInventorys
                               .OrderByDescending(x => x.Id)
                               .FirstOrDefault(x => x.ParentDocId == correctionDoc.ParentDocId);

                            docIdr = prodInventory?.StockDocumentID;
                        }
                    }

                    // Finds a line of that stock document whose lp equals the corrected line
                    // number, limited to rows with kompensata=0. Its id becomes IDPozKoryg, and no
                    // match yields null.
                    var query = "select top 1 id from hm.MZ where super=@super and kompensata=0 and lp=@lp";

                    // A null docIdr is sent as DBNull.Value, because ADO.NET treats a parameter
                    // whose Value is null as not supplied.
                    var idpozKorygRawResult = context.Database
                        .SqlQuery<int?>(query,
                            new SqlParameter("@super", (object)docIdr ?? DBNull.Value),
                            new SqlParameter("@lp", correctionDoc.CorrectionToLp))
                        .FirstOrDefault();

                    idPoz = docIdr;
                    idpozKoryg = idpozKorygRawResult;
                }

                // Single position of the correction: Price is 0, product code and name come from
                // the order's product view, and it is marked as a quantity correction in the
                // after-correction state. OriginalQuantity is (-QTY + IncomeQuantity) and falls
                // back to 0 when either value is null, because ?? binds looser than +. With QTY 2
                // and IncomeQuantity 10 it is 8.
                inventoryDocumentToIntegration.DocumentPositions.Add(new InventoryDocumentPosition
                {
                    ProductId = (int)correctionDoc.ItemID!,
                    UnitOfMeasure = correctionDoc.UoM,
                    Price = 0m,
                    ProductCode = _orderRepository.SelectedOrder.ProductView.ItemCode,
                    ProductName = _orderRepository.SelectedOrder.ProductView.ItemName,
                    IDPoz = idPoz,
                    IDPozKoryg = idpozKoryg,
                    OriginalQuantity = (negative * correctionDoc.QTY) + makeInventoryDocumentParam.IncomeQuantity ?? 0m,
                    ToCorrectionQuantity = makeInventoryDocumentParam.IncomeQuantity,
                    PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(IsAfterCorrection.After)
                    {
                        CorrectionToLp = (int)correctionDoc.CorrectionToLp!,
                        CorrectionType = CorrectionType.Quantity,
                        IsAfterCorrection = IsAfterCorrection.After,
                        Quantity = makeInventoryDocumentParam.IncomeQuantity,
                        Price = 0m,
                        UnitOfMeasure = correctionDoc.UoM
                    }
                });


                // This setting becomes the buffer flag of the integration call; the second method
                // always passes false instead.
                bool czyWMagazynie = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_TRASHCORRECTIONTOBUFOR);

                // Sends the fixed "PMF" string together with the order ID and order number. The
                // cast of CorrectionToId throws InvalidOperationException if it is null.
                IResult result = GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(
                    DatabaseConnectionSupplier.SAConnectionString,
                    inventoryDocumentToIntegration,
                    _orderRepository.SelectedOrder.ID,
                    "PMF",
                    _orderRepository.SelectedOrder.DocNumber,
                    (int)correctionDoc.CorrectionToId!,
                    czyWMagazynie,
                    0, "");


                // An Error result passes its message straight to the caller, and nothing is saved
                // locally.
                if (result is Error error)
                {
                    return new Tuple<FeedbackMessage, List<object>>(
                        new FeedbackMessage(
                            isSuccess: false,
                            error.Message,
                            logTitle: "",
                            isVisibleInLog: false
                        ), null
                    );
                }
                // Only a Success carrying an IncomeDocumentInfo updates the local record and fills
                // docs. Any other payload leaves both unchanged, but the save below still runs.
                if (result is Success success)
                {
                    if (success.ReturnValue is IncomeDocumentInfo incomeDocumentInfo)
                    {
                        correctionDoc.Status = 10;
                        correctionDoc.DocumentNumber = incomeDocumentInfo.DocumentNumber;
                        // DocumentDate is the local clock time after the integration call
                        // returned, not a date reported by the external system.
                        correctionDoc.DocumentDate = DateTime.Now;
                        // Both line numbers are reset to 1, matching the single position sent.
                        correctionDoc.CorrectionToLp = 1;
                        correctionDoc.DocumentLP = 1;
                        correctionDoc.StockDocLineID = incomeDocumentInfo.StockDocLineId;
                        correctionDoc.StockDocumentID = incomeDocumentInfo.StockDocumentId;

                        docs.Add(success.ReturnValue);
                    }
                }


                // Success is returned only if the save succeeds. If AddDocumentToDatabase returns
                // false, control falls through to the generic OperationError result.
                if (_documentsService.AddDocumentToDatabase(items))
                {
                    return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: true,
                        _languageManager.CommonManager.DocumentAddedCorrectly,
                        logTitle: "",
                        isVisibleInLog: false
                    ), docs);
                }

            }
            else
            {
                // Validation failure is returned with the user message produced by
                // CanCreateIncomeCorrection.
                return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: false,
                        feedback.MessageToUser,
                        logTitle: "",
                        isVisibleInLog: false
                    ), null);
            }


            // Reached when the external document was handled but the local save did not succeed.
            return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                    isSuccess: false,
                    _languageManager.CommonManager.OperationError,
                    logTitle: "",
                    isVisibleInLog: false
                ), null);
        }


        /// <summary>
        /// Same flow as the method above, but it requests DockType.Pz, always sends false as the
        /// buffer flag, and may first release surplus delivery reservations.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>>
            AddIncomeCorrectionForProductionInventoryDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            // For order types with ladder reservation, reservations tied to the corrected stock
            // line are reduced so that their total does not exceed the new income quantity. This
            // step runs before the permission and validation checks below, and nothing in this
            // method reverts its updates when those checks fail.
            if (_orderRepository.SelectedOrder.OrderType.LadderReservation != 0)

            {
                var connection = new SqlConnection(DatabaseConnectionSupplier.SAConnectionString);
                // Reads the reservation records linked to the corrected stock line. Each record
                // carries an Id, a Qty and an IdZP used below.
                var ids = GlobalIntegration.GetIdsRzResrvationFromProduction(connection,
                    makeInventoryDocumentParam.InventoryDocumentToCorrection.StockDocLineID);
                // Amount by which the reserved total exceeds the new income quantity. Example:
                // records with Qty 5 and 3 and an IncomeQuantity of 6 give 8 - 6 = 2 to release. A
                // result of zero or less releases nothing.
                var qtyToDelete = ids.Sum(x => x.Qty) - makeInventoryDocumentParam.IncomeQuantity;
                // The newest records (highest Id) are reduced first. Once the excess is used up,
                // the outer loop stops before touching older records or their history.
                foreach (var item in ids.OrderByDescending(x => x.Id))
                {
                    if (qtyToDelete <= 0) break;
                    // Deliveries of one reservation record are consumed in the order returned,
                    // each lookup on its own SqlConnection.
                    var reservations = GlobalIntegration.GetDeliveryReservation(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), item.Id);
                    foreach (var reservationDelivery in reservations)
                    {
                        if (item.Qty <= 0) break;
                        if (qtyToDelete <= 0) break;
                        // A delivery that covers the rest of the excess is updated with just that
                        // rest, and the inner loop ends. Example: with an excess of 2 and
                        // deliveries of 1.5 then 4, the first is updated with 1.5 (leaving 0.5)
                        // and the second with 0.5.
                        if (reservationDelivery.Qty >= (double)qtyToDelete)
                        {
                            var reservationDelivery1 = new ReservationDelivery
                            {
                                IdDW = reservationDelivery.IdDW,
                                Qty = (double)qtyToDelete
                            };
                            GlobalIntegration.IntegrationService.UpdateReservation(item.Id, reservationDelivery1);
                            item.Qty -= qtyToDelete;
                            qtyToDelete = 0;
                            break;
                        }
                        else
                        {
                            // A smaller delivery is updated with its whole quantity. The excess
                            // and the record's Qty both shrink by it, converted from double to
                            // decimal.
                            var reservationDelivery2 = new ReservationDelivery
                            {
                                IdDW = reservationDelivery.IdDW,
                                Qty = reservationDelivery.Qty
                            };
                            GlobalIntegration.IntegrationService.UpdateReservation(item.Id, reservationDelivery2);
                            qtyToDelete -= (decimal)reservationDelivery.Qty;
                            item.Qty -= (decimal)reservationDelivery.Qty;
                        }
                    }
                    // Records the remaining Qty of this reservation record against the stock line
                    // and its IdZP. This runs for every record the outer loop reaches, including
                    // one whose deliveries were skipped because its Qty was already zero or less.
                    GlobalIntegration.UpdateHistoryAboutReservationWithIdRz(
                        new SqlConnection(DatabaseConnectionSupplier.SAConnectionString),
                        makeInventoryDocumentParam.InventoryDocumentToCorrection.StockDocLineID,
                        item.IdZP,
                        item.Qty);
                }
            }



            // Multiplier for OriginalQuantity, used as in the method above.
            int negative = -1;
            List<object> docs = new();

            // Validation result is computed here but checked only after the permission test.
            FeedbackMessage feedback =
                CanCreateIncomeCorrection(makeInventoryDocumentParam);

            // Permission failure returns before feedback.IsSuccess is checked. The casts throw if
            // ERPUserID or InventoryId is null.
            if (_permissionService.HasUserPermissionToInventory((int)_userRepository.SelectedUser.ERPUserID!, (int)makeInventoryDocumentParam.InventoryDocumentToCorrection.InventoryId!) == false)
            {
                return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: false,
                        _languageManager.CommonManager.NoPermissionSystemUserToInventory,
                        logTitle: "",
                        isVisibleInLog: false
                    ), null);
            }

            if (feedback.IsSuccess)
            {
                // Same lookup as above, but for DockType.Pz. A missing configuration stops the
                // method with the same message.
                VExtStockDocTypes? externalDocumentForCorrection =
                _documentsService
                .GetInventoryDocumentType(DockType.Pz, _orderRepository.SelectedOrder.OrderType.ID);
                if (externalDocumentForCorrection is null)
                    return new Tuple<FeedbackMessage, List<object>>(
                        new FeedbackMessage(
                            isSuccess: false,
                            _languageManager.CommonManager.NotConfiguredTypeInIncomeDocument ?? "",
                            logTitle: "",
                            isVisibleInLog: false
                        ), null);

                decimal? qty = GetQuantityCorrection(makeInventoryDocumentParam);

                ProductionInventory correctionDoc =
                    CreateIncomeCorrectionDocument(
                        externalDocumentForCorrection,
                        qty!,
                        _orderRepository.SelectedOrder,
                        makeInventoryDocumentParam.InventoryDocumentToCorrection);



                // Same list reference as above, so the post-integration updates to correctionDoc
                // reach the save.
                var items = new List<ProductionInventory>() { correctionDoc };

                var inventoryDocumentToIntegration = new InventoryDocument()
                {
                    InventoryCode = _inventoryService.GetErpSiteCodeById(_orderRepository.SelectedOrder.SelectedSite.Id),
                    DocumentType = correctionDoc.ExternalType,
                    ContractorCode = makeInventoryDocumentParam.ContractorCode,
                    ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments() ? _userRepository.SelectedUser.Code : "",
                    CorrectionToID = correctionDoc.CorrectionToId
                };


                int? idPoz = null;
                int? idpozKoryg = null;

                // docIdr and the corrected line id are resolved by the same rules as above: the
                // record's own StockDocumentID, the newest sibling's, or the parent record's.
                using (var context = new ProductionDbContext())
                {
                    int? docIdr;
                    if (correctionDoc.ParentDocId == null)
                        docIdr = correctionDoc.StockDocumentID;
                    else
                    {
                        var parent = context.ProductionInventorys
                            .OrderByDescending(x => x.Id)
                            .FirstOrDefault(x => x.ParentDocId == correctionDoc.ParentDocId);

                        if (parent?.StockDocumentID == null)
                        {
                            var SuperParent = context.ProductionInventorys
                                .FirstOrDefault(x => x.Id == correctionDoc.ParentDocId);

                            docIdr = SuperParent?.StockDocumentID;
                        }
                        else
                        {
                            var prodInventory = context.ProductionInventorys
                               .OrderByDescending(x => x.Id)
                               .FirstOrDefault(x => x.ParentDocId == correctionDoc.ParentDocId);

                            docIdr = prodInventory?.StockDocumentID;
                        }
                    }

                    // The corrected line is matched by its lp within the resolved stock document,
                    // and no match leaves IDPozKoryg null.
                    var query = "select top 1 id from hm.MZ where super=@super and kompensata=0 and lp=@lp";

                    var idpozKorygRawResult = context.Database
                        .SqlQuery<int?>(query,
                            new SqlParameter("@super", (object)docIdr ?? DBNull.Value),
                            new SqlParameter("@lp", correctionDoc.CorrectionToLp))
                        .FirstOrDefault();

                    idPoz = docIdr;
                    idpozKoryg = idpozKorygRawResult;
                }

                // Position built exactly as above; OriginalQuantity again falls back to 0 when QTY
                // or IncomeQuantity is null.
                inventoryDocumentToIntegration.DocumentPositions.Add(new InventoryDocumentPosition
                {
                    ProductId = (int)correctionDoc.ItemID!,
                    UnitOfMeasure = correctionDoc.UoM,
                    Price = 0m,
                    ProductCode = _orderRepository.SelectedOrder.ProductView.ItemCode,
                    ProductName = _orderRepository.SelectedOrder.ProductView.ItemName,
                    IDPoz = idPoz,
                    IDPozKoryg = idpozKoryg,
                    OriginalQuantity = (negative * correctionDoc.QTY) + makeInventoryDocumentParam.IncomeQuantity ?? 0m,
                    ToCorrectionQuantity = makeInventoryDocumentParam.IncomeQuantity,
                    PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(IsAfterCorrection.After)
                    {
                        CorrectionToLp = (int)correctionDoc.CorrectionToLp!,
                        CorrectionType = CorrectionType.Quantity,
                        IsAfterCorrection = IsAfterCorrection.After,
                        Quantity = makeInventoryDocumentParam.IncomeQuantity,
                        Price = 0m,
                        UnitOfMeasure = correctionDoc.UoM
                    }
                });


                // Here the buffer flag is always false, independent of settings.
                IResult result = GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(
                    DatabaseConnectionSupplier.SAConnectionString,
                    inventoryDocumentToIntegration,
                    _orderRepository.SelectedOrder.ID,
                    "PMF",
                    _orderRepository.SelectedOrder.DocNumber,
                    (int)correctionDoc.CorrectionToId!,
                    false,
                    0, "");


                // An integration error is returned unchanged, and no local record is saved.
                if (result is Error error)
                {
                    return new Tuple<FeedbackMessage, List<object>>(
                        new FeedbackMessage(
                            isSuccess: false,
                            error.Message,
                            logTitle: "",
                            isVisibleInLog: false
                        ), null
                    );
                }
                if (result is Success success)
                {
                    // Copies the external document number and stock identifiers into the local
                    // record only for an IncomeDocumentInfo payload.
                    if (success.ReturnValue is IncomeDocumentInfo incomeDocumentInfo)
                    {
                        correctionDoc.Status = 10;
                        correctionDoc.DocumentNumber = incomeDocumentInfo.DocumentNumber;
                        correctionDoc.DocumentDate = DateTime.Now;
                        correctionDoc.CorrectionToLp = 1;
                        correctionDoc.DocumentLP = 1;
                        correctionDoc.StockDocLineID = incomeDocumentInfo.StockDocLineId;
                        correctionDoc.StockDocumentID = incomeDocumentInfo.StockDocumentId;

                        docs.Add(success.ReturnValue);
                    }
                }


                // A false result from the save falls through to OperationError.
                if (_documentsService.AddDocumentToDatabase(items))
                {
                    return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: true,
                        _languageManager.CommonManager.DocumentAddedCorrectly,
                        logTitle: "",
                        isVisibleInLog: false
                    ), docs);
                }

            }
            else
            {
                // Returns the validation message from CanCreateIncomeCorrection.
                return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                        isSuccess: false,
                        feedback.MessageToUser,
                        logTitle: "",
                        isVisibleInLog: false
                    ), null);
            }


            // Reached only when the local save failed after the integration call.
            return new Tuple<FeedbackMessage, List<object>>(
                    new FeedbackMessage(
                    isSuccess: false,
                    _languageManager.CommonManager.OperationError,
                    logTitle: "",
                    isVisibleInLog: false
                ), null);
        }
    }
}
