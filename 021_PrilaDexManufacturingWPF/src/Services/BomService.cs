/*
 * Turns production delivery reservations into stock documents. FillBom sets the quantity each BOM
 * line needs. CreateIssueForDocumentRelation groups the positive lines by source site and builds
 * one ProductionInventoryDoc per line and one integration issue document per site. It sends each
 * site document through the integration service, copies the returned numbers and IDs back, then
 * commits the order's XPO session and links the documents to the reservation lines.
 * CreateIncomeDocumentsForDocumentRelations runs CreateIncomeForDeliveryReservation for each
 * reservation with a nonzero quantity and collects the error messages. The order's Session holds
 * every pending change until the commit, and DropChanges discards all of it on failure.
 */
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Symfonia.MF.Reports.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using static PrilaDex.Manufacturing.Module.Defs;
using static PrilaDex.Manufacturing.Core.Services.Inventory;
using System.Collections.ObjectModel;

namespace PrilaDex.Manufacturing.WPF.Services
{
    public class BomService
    {
        #region Methods

        /// <summary>
        /// Only a ProductionDeliveryReservation argument is handled; any other object leaves
        /// everything unchanged. The work is synchronous, so an already completed task is returned.
        /// </summary>
        public Task FillBom(object arg)
        {
            if (arg is ProductionDeliveryReservation docRelation)
            {
                foreach (var orderLine in docRelation.ProductionDeliveryBoms)
                {
                    // For a number series one serial number is one unit, so the quantity is the
                    // per-unit quantity: UnitQTY 2.5 gives 2.5. Otherwise it is scaled by the
                    // planned quantity: UnitQTY 2.5 and PlannedIncomeQuantity 4 give 10.
                    orderLine.RequiredQuantityToGet = (docRelation.IsNumberSeries) ? (orderLine.OrderBom).UnitQTY * 1 : (orderLine.OrderBom).UnitQTY * docRelation.PlannedIncomeQuantity;
                }
            }
            return Task.CompletedTask;
        }


        /// <summary>
        /// Preconditions are checked in order: no unissued documents in the buffer, the integration
        /// parameter switched on, and an order reachable from the first BOM line. Each failed check
        /// returns an Error before anything is created.
        /// </summary>
        public async Task<IResult> CreateIssueForDocumentRelation(ProductionDeliveryReservation docRelation)
        {
            if (CheckBufferStockDocExists())
                return new Error("W buforze istnieją niewystawione dokumenty!");

            // Convert.ToBoolean turns a null parameter value into false, so a missing parameter
            // blocks issuing.
            if (!Convert.ToBoolean(Globals.GetSystemParameters(MANUFACTURE_INTEGRATION)))
                return new Error(String.Format("Aby wystawić dokument magazynowy należy uruchomić integracje z programem Handel ERP w trybie OLE Automation "));

            // The order comes from the first BOM line only, and every line is then treated as
            // belonging to it. No lines, or a first line without an order, ends in the error at
            // the bottom.
            var order = docRelation.ProductionDeliveryBoms.FirstOrDefault()?.OrderBom.Order;

            if (order != null)
            {
                // Stays null when no line has a positive RequiredQuantityToGet. In that case the
                // commit still runs and Success carries null.
                Tuple<List<ProductionInventoryDoc>, bool> result = null;
                List<ProductionInventoryDoc> productionInventoryDocs = new();

                // Tworzenie dokumentu WZ dla każdej z lokalizacji (jeden dokument WZ dla dokumentu z 1 lokalizacji)
                foreach (var itemLinesGroup in docRelation.ProductionDeliveryBoms.Where(c => c.RequiredQuantityToGet > 0).GroupBy(c => c.OrderBom.SourceSite))
                {
                    // Pairs each new ProductionInventoryDoc with the deliveries of its line. The
                    // pairs are used to build the integration positions and later to match the
                    // returned positions.
                    var documentPositions = new List<Tuple<ProductionInventoryDoc, List<ProductionInventoryDelivery>>>();
                    // One id is shared by all lines issued on the same site document.
                    string internalDocId = Guid.NewGuid().ToString();
                    int lp = 0;

                    // One integration document per source site, so lines from two sites produce
                    // two separate issue documents.
                    var productionInventoryDocument = new Integration.Model.InventoryDocument { InventoryCode = itemLinesGroup.Key.SiteCode, ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName, ContractorCode = order.GetContractorCodeFromSalesOrders() };

                    // Tworzenia dokumentów pozycji
                    foreach (var itemOrderLine in itemLinesGroup)
                    {
                        // Permission is checked against the group's site for each line. A denied
                        // site ends the whole method with an Error naming that site.
                        if (ProductionSites.CheckSitePermission(itemLinesGroup.Key.ID.ToString()))
                        {
                            lp += 1;
                            // Created in the order's session, so it is saved only by the
                            // CommitChanges further down.
                            var productionInventoryDoc = new ProductionInventoryDoc(order.Session)
                            {
                                BOMLine = itemOrderLine.OrderBom,
                                DocLP = lp,
                                CreateDate = DateTime.Today,
                                CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode,
                                StockDocKind = StockDocKind.RW,
                                OrderNumber = order.DocNumber,

                            };

                            // On/off nadawanie typu dokumentu MG na podstawie typu zamówienia produkcyjnego
                            ProductionStockDocType stockDocType;
                            // The document type comes either from the order type's InventoryDocOUT
                            // or from the default issue type parameter. The cast requires the
                            // parameter value to be a boxed bool.
                            if ((bool)Globals.GetSystemParameters(ParametersGetDocTypeFromOrder))
                                stockDocType = (ProductionStockDocType)order.Session.GetObjectByKey(typeof(ProductionStockDocType), order.OrderType.InventoryDocOUT);
                            else
                                stockDocType = (ProductionStockDocType)order.Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(ParametersDefaultInventoryDocTypeIssue));

                            // DropChanges discards every pending change in the session, including
                            // documents built for earlier lines and sites.
                            if (stockDocType == null)
                            {
                                order.Session.DropChanges();
                                return new Error("Brak typu dokumentu magazynowego związanego ze zleceniem!");
                            }
                            productionInventoryDoc.DocExtType = stockDocType.Code;
                            // Assigned on every line, but the source does not depend on the line,
                            // so all positions of a site share the value.
                            productionInventoryDocument.DocumentType = stockDocType.Code;

                            productionInventoryDoc.DocStatus = StockDocStatus.OPEN;
                            productionInventoryDoc.Site = itemLinesGroup.Key;
                            productionInventoryDoc.Item = itemOrderLine.OrderBom.Item;
                            productionInventoryDoc.UoM = itemOrderLine.OrderBom.ItemUoM;
                            // The value set by FillBom, or edited afterwards. Lines with zero or
                            // less were already filtered out by the grouping.
                            productionInventoryDoc.QTY = itemOrderLine.RequiredQuantityToGet;
                            productionInventoryDoc.IsCorrection = false;
                            productionInventoryDoc.InternalDocID = internalDocId;
                            productionInventoryDoc.InfoMSG = itemOrderLine.DeliveryReservation.DeliveryName;

                            documentPositions.Add(new Tuple<ProductionInventoryDoc, List<ProductionInventoryDelivery>>(productionInventoryDoc, itemOrderLine.ProductionInventoryDeliveries));
                            // Collects the documents of all sites so they can be linked to the
                            // reservation lines after the commit.
                            productionInventoryDocs.Add(productionInventoryDoc);
                        }
                        else
                        {
                            return new Error($"Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu \"{itemLinesGroup.Key.Description}\"");
                        }


                    }

                    // Tworzenie pozycji dla dokumentu magazynowego pozycji
                    foreach (var documentPosition in documentPositions)
                    {
                        // One integration position per line. If the line has no delivery list,
                        // Deliveries stays null because of the ?. operator.
                        var inventoryDocumentPosition = new InventoryDocumentPosition()
                        {
                            Quantity = documentPosition.Item1.QTY,
                            ProductId = documentPosition.Item1.Item.HMID,
                            ProductCode = documentPosition.Item1.Item.ItemCode,
                            UnitOfMeasure = documentPosition.Item1.UoM,

                            Deliveries = documentPosition.Item2?.ConvertAll(input =>
                                  new IntegrationDelivery()
                                  {
                                      DeliveryId = input.ID,
                                      DeliveryName = input.DeliveryCode,
                                      Quantity = input.QTYToGet
                                  }),
                        };
                        productionInventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                    }

                    // Synchronous call. The order ID and number are passed along with the site
                    // document.
                    var result2 = Common.GlobalIntegration.IntegrationService.CreateIssueDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), productionInventoryDocument, order.ID,
                        order.DocNumber, false);

                    if (result2 is Success issueDocument)
                    {
                        // A Success counts only when it carries IssueDocumentInfo. Without that,
                        // the position IDs and document number cannot be copied back.
                        if (issueDocument.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo idi)
                        {
                            // Parowanie dokumentów pozycji z zamerzewnaietmi pozycji magazynowych.
                            foreach (var lpToPositionIdTuple in idi.LpToPositionInfoList)
                            {
                                // Returned positions are matched by their line number. A number
                                // with no matching document is skipped.
                                var documentPosition =
                                    documentPositions.FirstOrDefault(c => c.Item1.DocLP == lpToPositionIdTuple.Item1);
                                if (documentPosition != null)
                                {
                                    try
                                    {
                                        // Attribute1 starts as an empty string so the appending
                                        // and the Length check below never meet null.
                                        if (documentPosition.Item1.Attribute1 == null)
                                        {
                                            documentPosition.Item1.Attribute1 = string.Empty;
                                        }


                                        // When exactly one delivery has a name, Attribute1 and
                                        // DeliveryID are taken from the first delivery entry. A
                                        // null DeliveriesInfo makes Count return null, which is
                                        // not 1.
                                        if (lpToPositionIdTuple.Item2?.DeliveriesInfo?.Count(c => c.Name != null) == 1)
                                        {
                                            documentPosition.Item1.Attribute1 = lpToPositionIdTuple.Item2?.DeliveriesInfo?.FirstOrDefault()?.Name;
                                            documentPosition.Item1.DeliveryID = lpToPositionIdTuple.Item2?.DeliveriesInfo?.FirstOrDefault()?.Id;
                                        }
                                        else
                                        {
                                            // With several named deliveries, the names are joined
                                            // with ", ", so A and B give "A, B", and DeliveryID is
                                            // left unset. A null DeliveriesInfo makes this foreach
                                            // throw, and the empty catch below swallows it.
                                            foreach (var deliveryInfo in lpToPositionIdTuple.Item2?.DeliveriesInfo?.Where(c =>
                                                c.Name != null && c.Name != string.Empty))
                                            {
                                                if (string.IsNullOrEmpty(documentPosition.Item1.Attribute1))
                                                {
                                                    documentPosition.Item1.Attribute1 = deliveryInfo.Name;
                                                }
                                                else
                                                {
                                                    documentPosition.Item1.Attribute1 += $", {deliveryInfo.Name}";
                                                }
                                            }
                                        }

                                        // Anything over 8000 characters is cut to its first 7999.
                                        if (documentPosition.Item1.Attribute1.Length > 8000)
                                        {
                                            documentPosition.Item1.Attribute1 =
                                                documentPosition.Item1.Attribute1.Substring(0, 7999);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // These stamps run even when the delivery handling above
                                    // threw. They record the issued document number, its IDs and
                                    // the line value, and mark the line ACC.
                                    documentPosition.Item1.DocNumber = idi.DocumentNumber;
                                    documentPosition.Item1.DocDate = DateTime.Now;
                                    documentPosition.Item1.StockDocLineID =
                                        lpToPositionIdTuple.Item2.DocumentPositionId;
                                    documentPosition.Item1.StockDocID = idi.StockDocumentId;
                                    documentPosition.Item1.DocStatus = StockDocStatus.ACC;
                                    documentPosition.Item1.DocLineValue = lpToPositionIdTuple.Item2.DocLineValue;
                                    // The price comes from the first line of the site with the
                                    // same item HMID. Two lines of one item therefore both get the
                                    // first line's UnitPrice.
                                    documentPosition.Item1.ItemPrice = itemLinesGroup.FirstOrDefault(orderLine => orderLine.OrderBom.Item.HMID == documentPosition.Item1.Item.HMID).OrderBom.UnitPrice;
                                }
                            }
                            // Sets the current user on the created stock document, passing "MG".
                            Common.GlobalIntegration.ChangeUserOnDocument(
                                Globals.BISession.DBSAConnection, idi.StockDocumentId,
                                Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");
                        }
                        else
                        {
                            return new Error("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                        }
                    }
                    else
                    {
                        // On integration failure, every pending change is dropped. The returned
                        // Error message is included when one is available.
                        order.Session.DropChanges();

                        if (result2 is Error errorResult)
                        {
                            return new Error(
                                String.Format($"Problem z wystawieniem dokumentu.\n{errorResult.Message}"));
                        }
                        return new Error("Problem z wystawieniem dokumentu.\nObiekt integracji OLE Automation nie może wystawić dokumentu.");
                    }

                    // Reassigned for each site, always with the same list, so after the loop it
                    // holds the documents of all sites.
                    result = new Tuple<List<ProductionInventoryDoc>, bool>(productionInventoryDocs, true);
                }

                // The first commit saves the documents before the relation objects that reference
                // them are created.
                try
                {
                    ((DevExpress.Xpo.UnitOfWork)order.Session).CommitChanges();

                    foreach (var productionInventoryDoc in productionInventoryDocs)
                    {
                        // Each document is linked to the reservation line whose OrderBom has the
                        // same ID as its BOMLine. A document with no matching line gets no
                        // relation.
                        var orderBom = docRelation.ProductionDeliveryBoms.FirstOrDefault(c => c.OrderBom.ID ==
                            productionInventoryDoc.BOMLine.ID);
                        orderBom?.ProductionDeliveryRwRelations.Add(new ProductionDeliveryRwRelation(order.Session)
                        {
                            InventoryDocument = productionInventoryDoc,
                            DeliveryReservationBom = orderBom
                        });
                    }

                    // Only an OPEN order becomes RELEASED. Orders in other states keep their
                    // status.
                    if (order.OrderStatus == ProductionOrderStatus.OPEN)
                    {
                        order.OrderStatus = ProductionOrderStatus.RELEASED;
                    }

                    // A second commit saves the relations and status change, and runs only when
                    // something is pending.
                    if (order.Session.GetObjectsToSave().Count > 0)
                        ((DevExpress.Xpo.UnitOfWork)order.Session).CommitChanges();
                    return new Success(result);
                }
                catch (Exception e)
                {
                    // Any exception from commit or linking drops the pending changes and returns
                    // the exception message.
                    order.Session.DropChanges();
                    return new Error(e.Message);
                }
            }

            return new Error("Brak aktywnego zlecenia");
        }

        /// <summary>
        /// Receipts finished goods for one reservation. When no order is reachable, nothing is
        /// created and Success is still returned.
        /// </summary>
        public async Task<IResult> CreateIncomeForDeliveryReservation(ProductionDeliveryReservation documentRelation)
        {
            // The only allowed receipt quantity for a serial-numbered reservation.
            int quantity = 1;
            var productionOrder = documentRelation.ProductionDeliveryBoms.FirstOrDefault()?.OrderBom.Order;
            if (productionOrder != null)
            {
                // A null Script makes the comparison null == false, which is false, so only an
                // explicit false result blocks the receipt.
                if (productionOrder.Script?.BeforeIncomeDocumentCreation() == false)
                {
                    return new Error("Walidacja skryptu zlecenia nie powiodła się.");
                }
                try
                {
                    // A serial number can be received once: IncomeQuantity must still be 0 and
                    // QuantityToIncome exactly 1.
                    if (documentRelation.IsNumberSeries)
                    {
                        if (documentRelation.IncomeQuantity == 0)
                        {
                            if (documentRelation.QuantityToIncome != quantity)
                            {
                                return new Error("Ilość do przyjęcia musi być równa 1. Numer seryjny: " +
                                                 documentRelation.DeliveryName);
                            }
                        }
                        else
                        {
                            return new Error("Produkt gotowy został już przyjęty. Numer seryjny: " +
                                             documentRelation.DeliveryName);
                        }
                    }

                    if (documentRelation.QuantityToIncome != null)
                    {

                        // MakeIncomeStockDoc returning null is treated as a failed document.
                        var document = productionOrder.MakeIncomeStockDoc(documentRelation.QuantityToIncome.Value,
                            documentRelation.DeliveryName, true);
                        if (document != null)
                        {
                            // Receipts accumulate: receiving 3 and then 2 leaves IncomeQuantity at
                            // 5.
                            documentRelation.IncomeQuantity += documentRelation.QuantityToIncome.Value;

                            documentRelation.ProductionDeliveryPwRelations.Add(new ProductionDeliveryPwRelation(
                                documentRelation.Session)
                            { DeliveryReservation = documentRelation, InventoryDocument = document });

                            // Commits through the reservation's own session, which also saves the
                            // new relation.
                            documentRelation.Session.CommitTransaction();
                        }
                        else
                            return new Error("Dokument nie został poprawnie wystawiony");
                    }
                    else
                        return new Error("Wpisz ilość do przjęcia: " + documentRelation.DeliveryName);
                }
                catch (ValidationError ex)
                {
                    // Only ValidationError is turned into an Error; any other exception reaches
                    // the caller.
                    return new Error(ex.Message);
                }
            }

            return new Success();
        }

        /// <summary>
        /// Runs one receipt per reservation and collects every failure instead of stopping at the
        /// first.
        /// </summary>
        public async Task<IResult> CreateIncomeDocumentsForDocumentRelations(ObservableCollection<ProductionDeliveryReservation> documentRelations)
        {
            // Jeśli nie podano ilości do przyjęcia w jednym z numerów seryjnych to pomijamy tworzenie dokumentu
            StringBuilder messageBuilder = new();

            // Reservations with a null or zero quantity are skipped. If none is left, an Error is
            // returned and no receipt is attempted.
            var list = documentRelations.Where(c => c.QuantityToIncome != null && c.QuantityToIncome != 0).ToList();
            if (list.Count == 0)
            {
                return new Error("Podaj ilości do przyjęcia w numerach seryjnych.");
            }

            foreach (var documentRelation in list)
            {
                // Runs one at a time. The called method contains no await, so each call completes
                // synchronously.
                var result = await CreateIncomeForDeliveryReservation(documentRelation).ConfigureAwait(false);
                if (result is Error error)
                {
                    messageBuilder.AppendLine(error.Message);
                }
                else if (result is Success)
                {
                    // Resetting the quantity after success keeps a rerun from receiving the same
                    // amount again.
                    documentRelation.QuantityToIncome = 0;
                }
            }

            // Any collected message makes the result an Error, with one line per failed
            // reservation. Successful receipts are already committed at that point.
            if (!messageBuilder.ToString().IsNullOrEmpty())
                return new Error(messageBuilder.ToString());


            // Reached only when every filtered reservation succeeded.
            return new Success("Dokumenty zostały utworzone pomyślnie.");


        }

        #endregion
    }
}
