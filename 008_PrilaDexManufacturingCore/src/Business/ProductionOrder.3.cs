/*
 * Creates warehouse documents for a production order through the integration service and reacts to
 * the results. One path issues a quantity correction that zeroes the remaining stock of an earlier
 * income document. Another books finished quantity into the destination site, then spreads the new
 * deliveries over matching sales-order reservations that are not yet covered. A third issues
 * incomes for a set of delivery reservations after optional quantity limits. Each path picks a
 * document type from system parameters, drops unsaved session changes before most of its
 * ValidationErrors, and passes created document ids to the optional Script hooks.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Entities;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.OnlineSynchronization;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Validations;
using PrilaDex.Manufacturing.Infrastructure;
using PrilaDex.Manufacturing.Integration.Infrastructure;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Inventory;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;
using PrilaDex.Manufacturing.Module;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Symfonia.Common.Defs.Common;
using Symfonia.Common.DAL.Datalayer;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Common;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrder
    {
        /// <summary>
        /// Corrects a waste income document so that its remaining delivery stock becomes zero.
        /// Returns true on success and throws ValidationError otherwise; session changes are
        /// dropped on every rejected input and on a failed integration call.
        /// </summary>
        public bool MakeTrashDocCorrection(ProductionInventoryDoc incomedoc)
        {
            decimal DeliveryQtyOnSourceDocument = 0;
            // Cleared on entry so a message from an earlier call on this order does not survive.
            ValidationMessage = "";

            if (incomedoc.StockDocKind != StockDocKind.Income)
            {
                Session.DropChanges();
                throw new ValidationError("Proszę wybrać inny rodzaj dokumentu do skorygowania!");
            }

            // Remaining stock of the income document's delivery for that item, after whatever was
            // already issued or corrected, so this is the quantity still open to correction.
            DeliveryQtyOnSourceDocument = Inventory.GetDeliveryStockByIncomeDoc(Session, incomedoc.Item.HMID, incomedoc.StockDocID);

            // Zero or negative means nothing is left to correct, so the correction is refused
            // before any document is built.
            if (DeliveryQtyOnSourceDocument < 0 || DeliveryQtyOnSourceDocument == 0)
            {
                Session.DropChanges();
                throw new ValidationError("Pozycja została już skorygowana bądź wydana!");
            }

            // A parameter decides whether the waste income type comes from the order's type or
            // from a global default id; in either case a missing record leaves null, which is
            // rejected below.
            ProductionStockDocType trashdoctype = null;
            //Type doc from order
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
            {
                trashdoctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryTrashDocIN);
            }
            //Self doc type 
            else
            {
                trashdoctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIncomeTrash));
            }

            if (trashdoctype == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego wydania związanego ze zleceniem!");
            }

            // The correction type is not configured on its own: it is the type whose key is stored
            // on the waste income type.
            ProductionStockDocType correctiondoctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), trashdoctype.CorrectionID);

            if (correctiondoctype == null)
            {
                Session.DropChanges();
                throw new ValidationError("Brak typu dokumentu magazynowego korekty związanego ze zleceniem!");
            }

            // CorrectionToID ties the correction header to the source income document.
            InventoryDocument doc = new InventoryDocument()
            {
                InventoryCode = incomedoc.Site.SiteCode,
                DocumentType = correctiondoctype.Code,
                Comment = "OPIS",
                ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                ContractorCode = GlobalIntegration.IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID),
                CorrectionToID = incomedoc.StockDocID
            };

            // A single position, pointing at the parent document when the income has one and
            // otherwise at the income itself. The nested correction info states the change: for
            // example, a remaining stock of 4 gives Quantity -4, at price 0.
            doc.DocumentPositions.Add(new InventoryDocumentPosition
            {
                ProductId = Item.HMID,   
                UnitOfMeasure = Item.UoM,       
                Price = 0,
                ProductCode = incomedoc.Item.ItemCode,
                ProductName = incomedoc.Item.ItemName,
                BOMLineID = incomedoc.TrashLine.ID,
                IDPoz = incomedoc.ParentDoc?.StockDocID ?? incomedoc.StockDocID,
                IDPozKoryg = incomedoc.StockDocLineID,
                OriginalQuantity = incomedoc.QTY,
                ToCorrectionQuantity = incomedoc.QTYAfterCorrection.GetValueOrDefault(),
                PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(Integration.Model.Enums.IsAfterCorrection.After)
                {
                    CorrectionToLp = incomedoc.DocLP,
                    CorrectionType = Integration.Model.Enums.CorrectionType.Quantity,
                    Quantity = -DeliveryQtyOnSourceDocument,
                    IsAfterCorrection = Integration.Model.Enums.IsAfterCorrection.Before,                    
                    Price = 0,
                    UnitOfMeasure = incomedoc.Item.UoM
                }
            });
            // Whether the document is created in the buffer follows the setting for waste
            // corrections.
            bool createInBufor = Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_TRASHCORRECTIONTOBUFOR);
            var result = GlobalIntegration.IntegrationService.CreateIncomeCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID, "PZF", DocNumber, incomedoc.StockDocID, createInBufor, 1 /*auto*/, "");
            // Success only counts when it carries an IncomeDocumentInfo; any other return value
            // ends in an exception.
            if (result is Success)
            {
                if (((Success)result).ReturnValue is IncomeDocumentInfo)
                {
                    
                    IncomeDocumentInfo retInfo = ((Success)result).ReturnValue as IncomeDocumentInfo;
                    // Reassigns the created document to the current user.
                    GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, retInfo.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                    // Only the new document id and its line id are handed to the script hook.
                    HMDocResultInfo infoResult = new HMDocResultInfo();
                    infoResult.IdMG = retInfo.StockDocumentId;
                    infoResult.IdsMZ.Add(retInfo.StockDocLineId);
                    Script?.AfterIncomeCorrectionDocumentCreation(infoResult);
                }
                else
                {
                    throw new ValidationError("Problem podczas wystawieniem dokumentu." + Environment.NewLine + "Obiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                }
            }
            else
            {
                // Unsaved changes are discarded before the error is raised; an Error result
                // supplies its own message.
                Session.DropChanges();
                if (result is Error)
                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + ((Error)result).Message);
                else
                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + "Obiekt interacji OLE Automation nie może wystawić dokumentu.");
            }
            return true;
        }

        /// <summary>
        /// Books qtyToPut of the order's item into DestSite with one income document and returns
        /// the ids of the created document and line. Every exception inside, including
        /// ValidationError, is caught at the end. There the session changes are dropped and a new
        /// ValidationError is thrown, with a general prefix followed by the original message.
        /// </summary>
        public HMDocResultInfo MakeIncomeStockDoc(decimal qtyToPut, string deliveryName = null, bool demandIntegration = false)
        {

            try
            {
                var result = new HMDocResultInfo();

                ValidationMessage = "";

                // Rounding to four decimals means a value like 0.00004 counts as zero and is
                // refused.
                if (Math.Round(qtyToPut, 4) <= 0)
                {
                    Session.DropChanges();
                    throw new ValidationError("Ilość do oddania musi być większa od zera!");
                }

                // Reloads the order's inventory document collection so later reads see current
                // data.
                ProductionInventoryDocs.Reload();

                // Checks the destination site before any document is built.
                Inventory.IsSiteValid(DestSite);

                // Same choice as for waste documents: the order type's income type or the global
                // default, and null is rejected.
                ProductionStockDocType doctype = null;
                //Type doc from order
                if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
                {
                    doctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocIN);
                }
                //Self doc type 
                else
                {
                    doctype = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIncome));
                }

                if (doctype == null)
                {
                    Session.DropChanges();
                    throw new ValidationError("Brak typu dokumentu magazynowego związanego ze zleceniem!");
                }

                // The contractor code is looked up from the sales orders linked to this order's
                // ID.
                var doc = new InventoryDocument
                {
                    InventoryCode = DestSite.SiteCode,
                    DocumentType = doctype.Code,
                    Comment = "Opis PZF",
                    ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    ContractorCode = GlobalIntegration.IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID)
                };


                // One position holding the order's item at the receipt unit price.
                doc.DocumentPositions.Add(new InventoryDocumentPosition
                {
                    Quantity = qtyToPut,
                    Price = Receipt.UnitPrice,
                    ProductId = Item.HMID,
                    ProductCode = Item.ItemCode,
                    UnitOfMeasure = Item.UoM
                });

                DocumentNumberInfo numberInfo = null;

                // Without a given delivery name, numbering follows the order's serial and lot
                // flags, with null read as false, plus the sequence pattern and the callbacks that
                // read and store the last delivery number. With a name given, both flags are left
                // null.
                if (deliveryName == null)
                {
                    numberInfo = new DocumentNumberInfo(EnableSerialNumbers ?? false, EnableLotNumbers ?? false, SequencePattern, GetLastDeliveryNumber, SetLastDeliveryNumber);
                }
                else
                {
                    numberInfo = new DocumentNumberInfo(default(bool?), default(bool?));
                }

                // The script may replace the delivery name and the numbering info by reference
                // before they reach the integration call.
                Script?.ChangeDeliveryNames(ref deliveryName, ref numberInfo);

                var countryOfOriginString = Globals.GetSystemParameters(Module.Defs.ParametersCountryOfOrigin)?.ToString();

                // With no Receipt, the flag becomes the AllGroups value cast to int.
                var receiptFlaga = (int)(Receipt?.ReceiptGroup ?? ReceiptGroup.AllGroups);
                bool createInBufor = Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_INCOMETOBUFOR);
                var intresult = GlobalIntegration.IntegrationService.CreateIncomeDocument( Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID,
                    DocNumber, numberInfo, "PZF", createInBufor, deliveryName, 0 /*auto*/, "",
                    receiptFlaga, countryOfOriginString);
                var success = intresult as Success;
                if (success != null)
                {
                    var retInfo = success.ReturnValue as IncomeDocumentInfo;
                    if (retInfo != null)
                    {
                        // A failed user reassignment is an error here, so the created document is
                        // not reported as a success.
                        if (!GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, retInfo.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG"))
                        {
                            throw new ValidationError("Problem podczas ustawiania użytkownika dla wystawianego dokumentu.");
                        }

                        result.IdMG = retInfo.StockDocumentId;
                        result.IdsMZ.Add(retInfo.StockDocLineId);

                        //Tworzenie rezerwacji
                        if (OrderType.LadderReservation != Enums.LadderReservation.NoResrvation
                            && Plan != null
                            && PlanDetail != null)
                        {
                            // Reservations are made only when the order type asks for them and the
                            // order has both a plan and a plan detail. A line with a parent order
                            // line uses the master product's demands, or none if the detail has no
                            // master product. Any other line uses the detail's own demands.
                            List<ProductionPlanDemand> listReservations = new List<ProductionPlanDemand>();

                            //Item is not master item
                            if (ParentOrderLine != null)
                            {
                                //Master demands
                                if (PlanDetail.MasterProduct != null)
                                    listReservations = PlanDetail.MasterProduct.ProductionPlanDemands.ToList();
                            }
                            else //Item master item
                                listReservations = PlanDetail.ProductionPlanDemands.ToList();

                            // Only demands tied to a sales order line and naming this same item
                            // can receive stock from this income.
                            listReservations = listReservations.Where(x => x.SalesOrderLine != null && x.Item != null && x.Item.HMID == Item.HMID).ToList();


                            List<ProductionPlanDemand> notSachuratedReservation = new List<ProductionPlanDemand>();

                            // A demand is kept when what production has already reserved for its
                            // sales order line is below its required quantity.
                            foreach (var reservation in listReservations)
                            {
                                var qtyReservation = GlobalIntegration.GetQtyReservationFromProduction(Globals.BISession.DBSAConnection, reservation.SalesOrderLine ?? -1, ID);
                                if (qtyReservation < reservation.QTYRequired)
                                    notSachuratedReservation.Add(reservation);
                            }

                            // Checked over all matching demands, not only the unsaturated ones.
                            var existsCurrentTransporterReservation = listReservations.FirstOrDefault(x => x.IsCurrentReservation) != null;

                            // The three ordering modes are exclusive; priority sorts highest
                            // first.
                            if (OrderType.LadderReservation == Enums.LadderReservation.DueDate)
                                notSachuratedReservation = notSachuratedReservation.OrderBy(x => x.DueDate).ToList();

                            if (OrderType.LadderReservation == Enums.LadderReservation.Priority)
                                notSachuratedReservation = notSachuratedReservation.OrderByDescending(x => x.Priority).ToList();

                            if (OrderType.LadderReservation == Enums.LadderReservation.DueDateAndPriority)
                                notSachuratedReservation = notSachuratedReservation.OrderBy(x => x.DueDate).ThenByDescending(x => x.Priority).ToList();

                            // LINQ ordering is stable, so putting current reservations first keeps
                            // the order set by the ladder mode within each group.
                            if (existsCurrentTransporterReservation)
                                notSachuratedReservation = notSachuratedReservation.OrderByDescending(x => x.IsCurrentReservation).ToList();

                            if (notSachuratedReservation.Count > 0)
                            {
                                // The deliveries created by the new document form the pool to
                                // split; an empty pool is an error.
                                var document = GlobalIntegration.GetDelivery(Globals.BISession.DBSAConnection, retInfo.StockDocumentId);

                                if (document.Count == 0)
                                    throw new ValidationError("Problem podczas tworzenie rezerwacji");

                                // Total of the pool; for example, deliveries A of 5 and B of 3
                                // give 8.
                                var qtyToReservate = document.Sum(x => x.Qty);

                                // Demands are served in order until the pool is used up.
                                foreach (var reservation in notSachuratedReservation)
                                {
                                    if (qtyToReservate <= 0)
                                        break;

                                    // Reserved quantity is read again here, so the missing amount
                                    // uses the state at this point.
                                    var qtyReservation = GlobalIntegration.GetQtyReservationFromProduction(Globals.BISession.DBSAConnection, reservation.SalesOrderLine ?? -1, ID);

                                    // The reservation runs from today for seven days and points at
                                    // the sales order line, its order and, set next, its
                                    // contractor.
                                    var r = new ReservationDocument
                                    {
                                        Date = DateTime.Now.Date,
                                        DueDate = DateTime.Now.AddDays(7).Date,
                                        Idtw = Item.HMID,
                                        IdSite = DestSite.ID,
                                        IdZP = reservation.SalesOrderLine ?? -1,
                                        IdZO = GlobalIntegration.GetIdZO(Globals.BISession.DBSAConnection, reservation.SalesOrderLine ?? -1),
                                        TypeRz = 2
                                    };
                                    r.IdKH = GlobalIntegration.GetIdKHFromZO(Globals.BISession.DBSAConnection, r.IdZO);

                                    // Quantity still missing, capped at the pool: required 10 with
                                    // 4 reserved gives 6, which fits in 8.
                                    decimal qty = reservation.QTYRequired - qtyReservation;

                                    if (qty > (decimal)qtyToReservate)
                                        qty = (decimal)qtyToReservate;

                                    r.Deliveries = new List<ReservationDelivery>();

                                    // Deliveries are taken in pool order until the target is
                                    // reached.
                                    foreach (var item in document)
                                    {
                                        if (r.Deliveries.Sum(x => x.Qty) >= (double)qty)
                                        {
                                            break;
                                        }

                                        // The delivery that crosses the target gives only the
                                        // rest. For a target of 6, A gives 5 and B gives 1.
                                        if(item.Qty > (double)qty - r.Deliveries.Sum(x => x.Qty))
                                            r.Deliveries.Add(new ReservationDelivery
                                            {
                                                IdDW = item.IdDW,
                                                Qty = (double)qty - r.Deliveries.Sum(x => x.Qty)
                                            });
                                        else
                                            r.Deliveries.Add(new ReservationDelivery
                                            {
                                                IdDW = item.IdDW,
                                                Qty = item.Qty
                                            });
                                    }

                                    // Actual reserved quantity, below the target only when the
                                    // pool runs short.
                                    double quantity = r.Deliveries.Sum(x => x.Qty);

                                    // The id found for the sales order line is passed along with
                                    // the reservation to the create-or-update call.
                                    int idRZ = GlobalIntegration.GetIdRZ(Globals.BISession.DBSAConnection, reservation.SalesOrderLine ?? -1);

                                    var rs = GlobalIntegration.IntegrationService.CreateOrUpdateResrvation(GlobalIntegration.SqlConnectionToConnectionString(
                                        Globals.BISession.DBSAConnection), r, idRZ);

                                    if (rs is Success)
                                    {
                                        // A link between the order, the sales order line, the
                                        // quantity and the created line is recorded only when the
                                        // call succeeded.
                                        GlobalIntegration.InsertInfoAboutResrvation(Globals.BISession.DBSAConnection, ID, reservation.SalesOrderLine ?? -1, (decimal)quantity, retInfo.StockDocLineId);
                                    }

                                    // Used quantities are taken off the pool. In the example A is
                                    // removed and B keeps 2, so the next demand can get at most 2.
                                    foreach (var delivery in r.Deliveries)
                                    {
                                        var del = document.FirstOrDefault(x => x.IdDW == delivery.IdDW);

                                        if (del != null)
                                        {
                                            if (del.Qty > delivery.Qty)
                                                del.Qty -= delivery.Qty;
                                            else
                                                document.Remove(del);
                                        }
                                    }

                                    // The remaining total follows the pool.
                                    qtyToReservate -= quantity;
                                }

                            }
                        }


                        try
                        {
                            // Script errors are rewrapped so the message names the hook.
                            Script?.AfterIncomeDocumentCreation(result);
                        }
                        catch (Exception ex)
                        {
                            throw new ValidationError("Problem podczas wykonywania skryptów 'AfterIncomeDocumentCreation'.\n" + ex.Message);
                        }                        
                    }
                    else
                    {
                        throw new ValidationError("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                    }
                }
                else
                {
                    // Dropped before throwing, so nothing from the failed attempt is committed
                    // later.
                    Session.DropChanges();
                    var error = intresult as Error;
                    if (error != null)
                    {
                        throw new ValidationError(string.Format("Nie można wystawić dokumentu. \n\"{0}\"", error.Message));
                    }
                    else
                    {
                        throw new ValidationError("Nie można wystawić dokumentu.\nObiekt interacji OLE Automation nie może wystawić dokumentu.");
                    }
                }

                qtyToPut = 0;
                // Clears the order's pending quantity after booking.
                QTYToPut = 0;
                // The first booking moves an open order to in progress, and only in that case are
                // the session changes committed here.
                if (OrderStatus == ProductionOrderStatus.Open)
                {
                    OrderStatus = ProductionOrderStatus.InProgress;
                    ((UnitOfWork)Session).CommitChanges();
                }

                return result;

            }
            catch (Exception ex)
            {
                // Reached for every failure above, so messages arrive with this prefix in front of
                // the inner one.
                Session.DropChanges();
                throw new ValidationError("Problem podczas wykonywania procesów wystawiania dokumentu.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Issues income documents for the given delivery reservations and returns true when all
        /// succeed. Validation failures, including the collected per-reservation errors, are shown
        /// in a message box and return false. Any other exception becomes a general
        /// ValidationError.
        /// </summary>
        public bool CreateIncomeDocumentsForReservationDeliveryName(IEnumerable<ProductionDeliveryReservation> documentRelations)
        {

            try
            {
                var builder = new StringBuilder();
                // Only reservations with a non-null, non-zero quantity to income are processed;
                // the rest are ignored.
                var processed = documentRelations.Where(c => c.QuantityToIncome != null && c.QuantityToIncome != 0).ToList();

                // Quantity checks use the order of the first processed reservation for all of
                // them.
                var order = processed.Select(x => x.Order).FirstOrDefault();

                // Checks run only when at least one of the two parameters is on and that order
                // uses lot numbers; a failed check stops everything before any document is issued.
                if (((bool)Globals.GetSystemParameters(Module.Defs.ParametersBlockIncomeOfMoreThanPlannedForLotSize)
                    || (bool)Globals.GetSystemParameters(Module.Defs.ParametersCompareIncomeQuantityWithPlannedQuantity))
                    && order != null && order.EnableLotNumbers.HasValue && order.EnableLotNumbers.Value)
                {
                    foreach (var rel in processed)
                    {

                        // Already received quantity for the reservation. It is the absolute sum of
                        // quantities of warehouse lines that share the superkoryg value of a
                        // linked inventory document, and 0 when there are none.
                        decimal incomeSum = decimal.Parse(order.Session.ExecuteScalar(@"SELECT abs(Isnull(sum(mz.ilosc),0)) FROM MF.ProductionDeliveryReservation r
                                                  left join mf.ProductionDeliveryPwRelation d on r.id=d.DeliveryReservationId  
                                                  left join hm.mz mz on mz.superkoryg =(select top 1 fff.superkoryg from hm.mz fff where fff.id =d.InventoryDocumentId)
                                                  where r.ID=@id", new[] { "id" }, new object[] { rel.ID }).ToString());

                        // With lot-size blocking on, planned 10, received 7 and 4 to income gives
                        // 11, which is refused.
                        if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersBlockIncomeOfMoreThanPlannedForLotSize)
                            && (rel.QuantityToIncome + incomeSum) > rel.PlannedIncomeQuantity)
                            throw new ValidationError("Ilość przyjęcia nie może być większa niż wielkość partii");

                        // The same sum is compared with the order's planned quantity.
                        if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersCompareIncomeQuantityWithPlannedQuantity)
                            && (rel.QuantityToIncome + incomeSum) > order.QTYPlanned)
                            throw new ValidationError("Ilość przyjęcia nie może być większa niż ilość planowana na zleceniu");
                    }
                }

                // Each reservation is issued separately; a failure is recorded and the loop goes
                // on, so the others are still issued.
                foreach (var relation in processed)
                {
                    var result = CreateIncomeForDeliveryReservation(relation);
                    var error = result as Error;
                    if (error != null)
                    {
                        builder.AppendLine(error.Message);
                        continue;
                    }

                    var success = result as Success;
                    if (success != null)
                    {
                        // A successful reservation is cleared so it is not issued again; a result
                        // that is neither Error nor Success leaves it untouched.
                        relation.QuantityToIncome = 0;
                    }
                }

                // Collected errors are thrown once and caught just below, so the user sees all
                // messages together.
                if (!string.IsNullOrEmpty(builder.ToString()))
                {
                    throw new ValidationError(builder.ToString());
                }

                return true;
            }
            catch (ValidationError vd)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(vd.Message);
                return false;
            }
            catch (Exception)
            {
                throw new ValidationError("Problem podczas wystawiania dokumentu.");
            }
        }


    }
}
