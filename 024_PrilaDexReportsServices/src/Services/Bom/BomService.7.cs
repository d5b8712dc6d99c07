/*
 * Posts an income document for the quantity produced on the currently selected production order
 * and, when the order type asks for it, reserves the new stock against sales order lines of the
 * order's plan. Input comes from the parameter object and from shared state in the order and user
 * repositories, whose SelectedOrder and SelectedUser must already be set. The flow checks the
 * site, the user's permission and the inventory, then builds an InventoryDocument and sends it
 * through the integration service. It then stores the local ProductionInventory record and splits
 * the resulting deliveries across demand lines in an order chosen by the order type's ladder
 * setting. Each outcome is returned as a FeedbackMessage paired with the created records or null.
 */
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Integration.Interface;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Service;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IRepository.Base;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using Symfonia.MF.Reports.Models.Plan;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        /// <summary>
        /// Returns (feedback, records). On success the feedback has result true and the list holds
        /// the single ProductionInventory record; on a refusal or failure result is false and the
        /// list is null. A successful post also writes the integration's IncomeDocumentInfo back
        /// into makeInventoryDocumentParam.Result.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> MakeInventoryDocuments(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            // A selected order without a chosen site stops here with a prompt to pick an
            // inventory.
            if (_orderRepository.SelectedOrder != null && _orderRepository.SelectedOrder.SelectedSite == null)
                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                {
                    message = _languageManager.CommonManager.SelectInventory,
                    addToErrorLog = false,
                    result = false,
                }, null);
            // The selected user's ERP id, cast to int, and the order's site id decide access; a
            // refusal returns before the database or the integration is touched.
            if (!_permissionService.HasUserPermissionToInventory((int)_userRepository.SelectedUser.ERPUserID, _orderRepository.SelectedOrder.SelectedSite.Id))
                return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                {
                    message = _languageManager.CommonManager.NoPermissionSystemUserToInventory,
                    addToErrorLog = false,
                    result = false
                }, null);



            // When the inventory check fails, nothing is created and control falls through to the
            // generic OperationError at the end.
            if (_inventoryService.IsInventoryValid(_orderRepository.SelectedOrder.SelectedSite.Id))
            {

                // The context belongs to this call and is disposed when the using block ends,
                // including on each early return inside it.
                using (var _dbContext = new ProductionDbContext())
                {
                    // The unit price comes from the production receipt linked to the order. If no
                    // receipt matches ReceiptID, FirstOrDefault yields the default of UnitPrice's
                    // type, and that value is used for both the local record and the document
                    // position.
                    var DocumentUnitPrice = _dbContext.ProductionReceipts.Where(x => x.Id == _orderRepository.SelectedOrder.ReceiptID).Select(c => c.UnitPrice).FirstOrDefault();

                    // One new group identifier ties the local income record to this call; it is
                    // passed to CreateIncomeDocument as text.
                    Guid GroupGUID = Guid.NewGuid();
                    // The income document type depends on the order type. Without a configured
                    // type the call stops, and the message is empty if the translation is missing.
                    var docType = _documentsService.GetInventoryDocumentType(DockType.income, _orderRepository.SelectedOrder.OrderType.ID);
                    if (docType == null)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                        {
                            message = (_languageManager.CommonManager.NotConfiguredDefaultTypeInIncomeDocument ?? ""),
                            addToErrorLog = false,
                            result = false
                        }, null);
                    }
                    // CreateIncomeDocument builds the local ProductionInventory record. It is kept
                    // in documentList so that the same object, later filled with the integration
                    // results, is both saved and returned.
                    var IncomeDocument = CreateIncomeDocument(docType, GroupGUID.ToString(),
                        _orderRepository.SelectedOrder, makeInventoryDocumentParam.IncomeQuantity, DocumentUnitPrice);

                    var documentList = new List<ProductionInventory>() { IncomeDocument };
                    // This is the external document sent to the integration layer. The site code
                    // is resolved from the site id and the type is copied from the local record;
                    // the receiver is the worker code only when the setting asks for it, and is
                    // empty otherwise.
                    InventoryDocument doc = new InventoryDocument()
                    {
                        InventoryCode = _inventoryService.GetErpSiteCodeById(_orderRepository.SelectedOrder.SelectedSite.Id),
                        DocumentType = IncomeDocument.ExternalType,
                        ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments() ? _userRepository.SelectedUser.Code : "",
                        ContractorCode = makeInventoryDocumentParam.ContractorCode
                    };

                    // A single position carries the whole income quantity for the order's product
                    // at the receipt's unit price.
                    doc.DocumentPositions.Add(new InventoryDocumentPosition
                    {
                        Quantity = makeInventoryDocumentParam.IncomeQuantity,
                        Price = DocumentUnitPrice,
                        UnitOfMeasure = _orderRepository.SelectedOrder.ItemUoM,
                        ProductCode = _orderRepository.SelectedOrder.ProductView.ItemCode,
                        ProductId = _orderRepository.SelectedOrder.ProductView.HMID
                    });
                    // The order's lot, serial and sequence settings are used for document
                    // numbering and, later, to pick the serial-number type of the local record.
                    var numerationSettings = new
                    {
                        _orderRepository.SelectedOrder.EnableLotNumbers,
                        _orderRepository.SelectedOrder.EnableSerialNumbers,
                        _orderRepository.SelectedOrder.SequencePattern
                    };
                    // GetLastDeliveryNumber and SetLastDeliveryNumber are passed as delegates, so
                    // the integration can read and advance the last delivery number through this
                    // service.
                    DocumentNumberInfo documentNumberInfo;
                    if (numerationSettings != null)
                        documentNumberInfo = new DocumentNumberInfo(
                            numerationSettings.EnableSerialNumbers, numerationSettings.EnableLotNumbers, numerationSettings.SequencePattern,
                            GetLastDeliveryNumber, SetLastDeliveryNumber
                        );
                    else
                        documentNumberInfo = new DocumentNumberInfo(null, null, null, null, null);
                    // istart says whether income documents may go to the buffer. It is passed to
                    // the integration and later selects status 100 or 10 on the saved record.
                    var istart = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_INCOMETOBUFOR);
                    // This is the receipt group of the order's receipt. A null ReceiptID is looked
                    // up as -1, and a missing receipt or group gives 0 through GetValueOrDefault.
                    var istart_id = (_unitOfWork.ProductionReceipts.Get(_orderRepository.SelectedOrder.ReceiptID ?? -1)?.ReceiptGroup).GetValueOrDefault();
                    // Country of origin is a global production setting; a missing setting passes
                    // null.
                    var GlobalParamCountryOfOrigin = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersCountryOfOrigin)?.Value;
                    // Creates the income document in the external system through the SA connection
                    // string. The result is checked below as Success carrying document details or
                    // Error carrying a message.
                    var documentResult = GlobalIntegration.IntegrationService.CreateIncomeDocument(DatabaseConnectionSupplier.SAConnectionString, doc
                        , _orderRepository.SelectedOrder.ID, _orderRepository.SelectedOrder.DocNumber, documentNumberInfo, "PMF", istart
                        , null, 0, ""
                        , istart_id
                        , GlobalParamCountryOfOrigin);
                    if (documentResult is Success success)
                    {
                        // Only an IncomeDocumentInfo payload triggers the save and the
                        // reservations. A Success with any other payload skips them but still
                        // reports the document as added.
                        if (success.ReturnValue is Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo incomeDocumentInfo)
                        {
                            // The local record takes the number, ids and line id assigned by the
                            // external system, so it can be matched to that document later.
                            IncomeDocument.DocumentLP = incomeDocumentInfo.DocumentLp;
                            IncomeDocument.DocumentNumber = incomeDocumentInfo.DocumentNumber;
                            IncomeDocument.Status = istart ? 100 : 10;
                            IncomeDocument.StockDocLineID = incomeDocumentInfo.StockDocLineId;
                            IncomeDocument.StockDocumentID = incomeDocumentInfo.StockDocumentId;
                            IncomeDocument.DocumentDate = DateTime.Now;
                            // Serial-number type is NOT_SET when both flags are unset or both are
                            // false, SERIAL when only serial is true, and LOT when only lot is
                            // true. Other mixes, such as both true or one null and one set, keep
                            // the initial 0.
                            short SerialNumbersType = 0;
                            if (((numerationSettings != null && !numerationSettings.EnableSerialNumbers.HasValue) &&
                                (numerationSettings != null && !numerationSettings.EnableLotNumbers.HasValue)) ||
                                ((numerationSettings != null && numerationSettings.EnableSerialNumbers == false) &&
                                (numerationSettings != null && numerationSettings.EnableLotNumbers == false)))
                            {
                                SerialNumbersType = (short)CommonConstants.SerialNumbersTypeInventroy.NOT_SET;
                            }
                            else
                            {
                                if ((numerationSettings != null && numerationSettings.EnableSerialNumbers == true) && (numerationSettings != null && numerationSettings.EnableLotNumbers == false))
                                {
                                    SerialNumbersType = (short)CommonConstants.SerialNumbersTypeInventroy.SERIAL;
                                }
                                if ((numerationSettings != null && numerationSettings.EnableSerialNumbers == false) && (numerationSettings != null && numerationSettings.EnableLotNumbers == true))
                                {
                                    SerialNumbersType = (short)CommonConstants.SerialNumbersTypeInventroy.LOT;
                                }
                            }
                            IncomeDocument.TypeSerialNumbers = SerialNumbersType;

                            // The record is saved only after the external document exists, so a
                            // failed integration call leaves no local row.
                            _documentsService.AddDocumentToDatabase(documentList);
                            // Hands the external document details back to the caller through the
                            // parameter object.
                            makeInventoryDocumentParam.Result = incomeDocumentInfo;

                            // Reservations run only when the order type's LadderReservation is
                            // non-zero and the order has both a plan and a plan detail.
                            if (_orderRepository.SelectedOrder.OrderType.LadderReservation != 0 && _orderRepository.SelectedOrder.Plan != null && _orderRepository.SelectedOrder.PlanDetail != null)
                            {
                                var deals = new List<PlanDemand>();
                                // A top-level order uses the demands of its own plan detail. An
                                // order with a parent uses those of the master product, and uses
                                // none if there is no master product.
                                if (_orderRepository.SelectedOrder.ParentOrderLineID == null)
                                    deals = _orderRepository.SelectedOrder.PlanDetail.PlanDemands.ToList();
                                else
                                {
                                    if (_orderRepository.SelectedOrder.PlanDetail.MasterProduct != null)
                                        deals = _orderRepository.SelectedOrder.PlanDetail.MasterProduct.PlanDemands.ToList();
                                }

                                // Keeps only the demand lines tied to a sales order line whose
                                // item is the order's product.
                                deals = deals.Where(x => x.SalesOrderLineID != null &&
                                                         x.ItemID != null &&
                                                         x.ItemID == _orderRepository.SelectedOrder?.ProductView?.HMID)
                                    .ToList();
                                var dealsToReserv = new List<PlanDemand>(); //tylko te które nie mają zarezerwowane ilości z produkcji z poleceń pod spodem danego polecenia
                                // Each demand is compared with the production reservation that
                                // GetQtyReservationFromProduction reports for its sales line and
                                // this order. For example, required 10 with 10 reserved is
                                // skipped, while 6 reserved keeps it.
                                foreach (var item in deals)
                                {
                                    SqlConnection connection = new SqlConnection(DatabaseConnectionSupplier.SAConnectionString);
                                    decimal qtyResFromProd =
                                        GlobalIntegration.GetQtyReservationFromProduction(connection,
                                            item.SalesOrderLineID ?? -1, _orderRepository.SelectedOrder.ID);
                                    if (qtyResFromProd < item.QTYRequired)
                                        dealsToReserv.Add(item);
                                }

                                // This is checked across all filtered demands, not only those
                                // still to reserve.
                                bool istartNextProductionOrderReservation = deals.FirstOrDefault(x => x.IsCurrentReservation) != null;

                                // Ladder 10 orders by due date, 20 by largest required quantity,
                                // and 30 by due date and then largest quantity; other non-zero
                                // values keep the list order.
                                if (_orderRepository.SelectedOrder.OrderType.LadderReservation == 10)
                                    dealsToReserv = dealsToReserv.OrderBy(x => x.DueDate).ToList();
                                if (_orderRepository.SelectedOrder.OrderType.LadderReservation == 20)
                                    dealsToReserv = dealsToReserv.OrderByDescending(x => x.QTYRequired).ToList();
                                if (_orderRepository.SelectedOrder.OrderType.LadderReservation == 30)
                                    dealsToReserv = dealsToReserv.OrderBy(x => x.DueDate)
                                        .ThenByDescending(x => x.QTYRequired)
                                        .ToList();
                                // When any demand is marked as the current reservation, marked
                                // demands move to the front. OrderByDescending is stable, so the
                                // ladder order holds within each group.
                                if (istartNextProductionOrderReservation)
                                    dealsToReserv = dealsToReserv.OrderByDescending(x => x.IsCurrentReservation)
                                        .ToList();

                                if (dealsToReserv.Count > 0)
                                {
                                    // Deliveries created by the new stock document are the pool to
                                    // reserve from. An empty pool returns an error even though the
                                    // income document is already saved.
                                    List<ReservationDelivery> productionDeliveries = GlobalIntegration.GetDelivery(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), incomeDocumentInfo.StockDocumentId);
                                    if (productionDeliveries.Count == 0)
                                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                                        {
                                            message = _languageManager.CommonManager.CreatingReservationError,
                                            addToErrorLog = false,
                                            result = false
                                        }, null);
                                    // This is the total quantity still free to reserve; the loop
                                    // stops once it reaches zero or below.
                                    double qtyFromProduction = productionDeliveries.Sum(x => x.Qty);
                                    foreach (var item in dealsToReserv)
                                    {
                                        if (qtyFromProduction <= 0)
                                        {
                                            break;
                                        }
                                        // The production reservation for this sales line is read
                                        // again here, to get the quantity the demand still needs.
                                        SqlConnection connection = new SqlConnection(DatabaseConnectionSupplier.SAConnectionString);
                                        decimal qtyResFromProd =
                                            GlobalIntegration.GetQtyReservationFromProduction(connection,
                                                item.SalesOrderLineID ?? -1, _orderRepository.SelectedOrder.ID);
                                        // The reservation is dated today and due in seven days. It
                                        // is for the product at the order's destination site (-1
                                        // when unset) and is linked to the sales order line and to
                                        // the order and contractor ids looked up for that line.
                                        ReservationDocument reservationDocument = new ReservationDocument();
                                        reservationDocument.Date = DateTime.Now.Date;
                                        reservationDocument.DueDate = DateTime.Now.AddDays(7).Date;
                                        reservationDocument.Idtw = _orderRepository.SelectedOrder.ProductView.HMID;
                                        reservationDocument.IdSite = _orderRepository.SelectedOrder.DestSiteID ?? -1;
                                        reservationDocument.IdZP = item.SalesOrderLineID ?? -1;
                                        reservationDocument.IdZO = GlobalIntegration.GetIdZO(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), item.SalesOrderLineID ?? -1);
                                        reservationDocument.TypeRz = 2;
                                        reservationDocument.IdKH = GlobalIntegration.GetIdKHFromZO(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), reservationDocument.IdZO);

                                        // The quantity to reserve is what the demand still needs,
                                        // capped by the free production quantity. For example,
                                        // required 10, already reserved 4 and free 5 gives 5.
                                        decimal? qtyReserve = item.QTYRequired - qtyResFromProd;
                                        if ((double)qtyReserve > qtyFromProduction)
                                            qtyReserve = (decimal)qtyFromProduction;

                                        reservationDocument.Deliveries = new List<ReservationDelivery>();
                                        // Fills the reservation from the pool in order, taking
                                        // only part of the last delivery needed. For example, a
                                        // need of 5 with deliveries of 3 and 4 takes 3 and then 2.
                                        foreach (ReservationDelivery deliverie in productionDeliveries)
                                        {
                                            double deliveriesQty = reservationDocument.Deliveries.Sum(x => x.Qty);
                                            if (deliveriesQty >= (double)qtyReserve)
                                            {
                                                break;
                                            }
                                            if (deliverie.Qty > (double)qtyReserve - deliveriesQty)
                                                reservationDocument.Deliveries.Add(new ReservationDelivery
                                                { IdDW = deliverie.IdDW, Qty = (double)qtyReserve - deliveriesQty });
                                            else
                                                reservationDocument.Deliveries.Add(new ReservationDelivery
                                                { IdDW = deliverie.IdDW, Qty = deliverie.Qty });
                                        }
                                        // This is the amount actually placed on the reservation,
                                        // which can be below qtyReserve when the pool runs short.
                                        double qtyZarez = reservationDocument.Deliveries.Sum(x => x.Qty);
                                        // The existing reservation id for the sales line is passed
                                        // so the integration either creates a reservation or
                                        // updates that one.
                                        int idRZ = GlobalIntegration.GetIdRZ(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), item.SalesOrderLineID ?? -1);

                                        var resultReserv = GlobalIntegration.IntegrationService.CreateOrUpdateResrvation(DatabaseConnectionSupplier.SAConnectionString, reservationDocument, idRZ);
                                        // The link between order, sales line, reserved quantity
                                        // and income line is recorded only when the reservation
                                        // succeeds; a failed reservation is not reported to the
                                        // caller.
                                        if (resultReserv is Success)
                                            GlobalIntegration.InsertInfoAboutResrvation(new SqlConnection(DatabaseConnectionSupplier.SAConnectionString), _orderRepository.SelectedOrder.ID, item.SalesOrderLineID ?? -1, (decimal)qtyZarez, incomeDocumentInfo.StockDocLineId);


                                        // Used deliveries leave the pool: fully used ones are
                                        // removed and partly used ones are reduced, so later
                                        // demands draw only on what is left. For example, a
                                        // delivery of 4 with 2 used keeps 2. This runs whether or
                                        // not the reservation call succeeded.
                                        foreach (ReservationDelivery delivery in reservationDocument.Deliveries)
                                        {
                                            var itemToDelete = productionDeliveries.FirstOrDefault(x => x.IdDW == delivery.IdDW);
                                            if (itemToDelete != null)
                                            {
                                                if (itemToDelete.Qty > delivery.Qty)
                                                {
                                                    itemToDelete.Qty = itemToDelete.Qty - delivery.Qty;
                                                }
                                                else
                                                {
                                                    productionDeliveries.Remove(itemToDelete);
                                                }
                                            }
                                        }
                                        // The free quantity drops by the amount actually placed,
                                        // not by the capped target.
                                        qtyFromProduction = qtyFromProduction - qtyZarez;
                                    }
                                }
                            }
                        }
                        // Reached after any Success, with the saved record as the only list item.
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                        {
                            message = _languageManager.CommonManager.DocumentAddedCorrectly,
                            addToErrorLog = false,
                            result = true
                        }, documentList.Cast<object>().ToList());
                    }
                    // An integration error returns its own message, and nothing is saved locally.
                    if (documentResult is Error error)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
                        {
                            message = error.Message,
                            addToErrorLog = false,
                            result = false
                        }, null);
                    }
                }
            }
            // Fallback for an invalid inventory or a result that is neither Success nor Error.
            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage()
            {
                message = _languageManager.CommonManager.OperationError,
                addToErrorLog = false,
                result = false
            }, null);
        }
    }
}
