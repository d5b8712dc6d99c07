/*
 * Posts stock movements for a production order through the integration service and checks the
 * order's inventory sites. A finished-goods receipt for a delivery reservation first finds the
 * owning order through its delivery BOM row and lets that order's script block it. It then creates
 * the receipt with MakeIncomeStockDoc and links the reservation to the new document with a direct
 * SQL insert. Material returns take the quantity each BOM line still has to return and spread it
 * over that line's issue documents, newest first. The resulting return lines become one
 * issue-correction document per site and corrected document. Validation errors become Error
 * results for receipts but are thrown for returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Common;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Core.Services;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Integration.Model;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrder : XPCustomObject
    {
        /// <summary>
        /// Works on the order that owns the reservation's delivery BOM row, which need not be this
        /// instance. Returns an Error result instead of throwing for every rejected case.
        /// </summary>
        public IResult CreateIncomeForDeliveryReservation(ProductionDeliveryReservation documentRelation)
        {
            // The only quantity allowed for a serial-numbered reservation, checked below.
            int option = 1;
            var productionDeliveryBom = Session.Query<ProductionDeliveryBom>().Where(x => x.DeliveryReservation.ID == documentRelation.ID).FirstOrDefault();
            var productionOrder = productionDeliveryBom?.OrderBom.Order;
            // A null script counts as approval: the null-conditional call yields null, which is
            // not equal to false, so only an explicit false blocks the receipt.
            if (productionOrder is null || productionOrder.Script?.BeforeIncomeDocumentCreation() == false)
                return new Error("Walidacja skryptu zlecenia nie powiodła się.");
            try
            {
                if (documentRelation.IsNumberSeries)
                {
                    // A serial number can be received only once. Any non-zero IncomeQuantity means
                    // it was already taken in; otherwise exactly one unit must be requested, so a
                    // QuantityToIncome of 2 is rejected.
                    if (documentRelation.IncomeQuantity == 0)
                    {
                        if (documentRelation.QuantityToIncome != option)
                            return new Error("Ilość do przyjęcia musi być równa 1. Numer seryjny: " + documentRelation.DeliveryName);
                    }
                    else
                    {
                        return new Error("Produkt gotowy został już przyjęty. Numer seryjny: " + documentRelation.DeliveryName);
                    }

                }

                // A null quantity means nothing was entered and yields an Error. A value is cast
                // to decimal before MakeIncomeStockDoc is called.
                if (documentRelation.QuantityToIncome != null)
                {
                    var hmDoc = productionOrder.MakeIncomeStockDoc((decimal)documentRelation.QuantityToIncome, documentRelation.DeliveryName, true);
                    if (hmDoc != null)
                    {
                        // The link row is written on its own SqlConnection built from the
                        // integration connection, not through the XPO Session, so it is stored
                        // apart from this object's unit of work. Only the first id in IdsMZ is
                        // recorded.
                        using (SqlConnection connection = new SqlConnection(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection)))
                        {
                            connection.Open();
                            var query = @"insert into mf.ProductionDeliveryPwRelation(DeliveryReservationId,InventoryDocumentId,OptimisticLockField)
                                               values(@DeliveryReservationId,@InventoryDocumentId,0)";
                            using (SqlCommand command = new SqlCommand(query, connection))
                            {
                                command.Parameters.AddWithValue("@DeliveryReservationId", documentRelation.ID);
                                command.Parameters.AddWithValue("@InventoryDocumentId", hmDoc.IdsMZ.FirstOrDefault());
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    else
                        return new Error("Dokument nie został poprawnie wystawiony");
                }
                else
                    return new Error("Wpisz ilość do przjęcia: " + documentRelation.DeliveryName);
            }
            catch (ValidationError e)
            {
                // A ValidationError thrown anywhere in the try block, including inside
                // MakeIncomeStockDoc, becomes an Error result. Other exception types still
                // propagate to the caller.
                return new Error(e.Message);
            }
            return new Success();
        }
        /// <summary>
        /// Returns false without creating documents when no BOM line has a positive
        /// QTYRequiredToReturn after VerifyReturns. Otherwise it creates the correction documents,
        /// commits the session and returns true, or throws.
        /// </summary>
        public bool MakeReturnStockDoc()
        {
            // Cleared first so a message from an earlier run does not remain on the order.
            ValidationMessage = "";
            ProductionInventoryDocs.Reload();
            // With automatic flushing everything issued is returned, so each line's return request
            // is overwritten with its QTYIssued before VerifyReturns runs.
            if (MaterialFlushMethod == MaterialFlushMethod.Auto)
            {
                foreach (ProductionOrderBOM bomlines in ProductionOrderBOMs)
                {
                    bomlines.QTYRequiredToReturn = bomlines.QTYIssued;
                }
            }
            VerifyReturns();
            var bomlinesList = ProductionOrderBOMs.Where(bomlines => bomlines.QTYRequiredToReturn > 0);
            if (bomlinesList.Count() > 0)
            {
                var bomIDs = bomlinesList.Select(x => x.ID).ToList();

                // Candidate issue rows are rows of this order of the two listed stock document
                // kinds with a positive QTY. They are then limited to BOM lines that still need a
                // return and to rows whose corrected quantity is not zero; a null
                // QTYAfterCorrection counts as zero and is dropped.
                List<ProductionInventoryDoc> productionInventoryDocs = Session.Query<ProductionInventoryDoc>().Where(z => z.Order.ID == this.ID && ((int)z.StockDocKind == 76 || (int)z.StockDocKind == 77) && z.QTY > 0).ToList();
                productionInventoryDocs = productionInventoryDocs.Where(z => bomIDs.Exists(x => x == z.BOMLineID) && z.QTYAfterCorrection.GetValueOrDefault() != 0).ToList();
                productionInventoryDocs = productionInventoryDocs.Where(z => z.QTYAfterCorrection.GetValueOrDefault() != 0).ToList();

                // Groups rows by stock document and document line and orders the groups by
                // StockDocID descending, so later documents are drawn on first. Item1 of each
                // tuple is the StockDocID.
                var mainDocGroup = productionInventoryDocs.Select(x => new Tuple<int?, ProductionInventoryDoc>(x.BOMLineID, x))
                                .Where(x => x.Item2 != null)
                                .GroupBy(x => new { x.Item2.StockDocID, x.Item2.StockDocLineID })
                                .OrderByDescending(x => x.Key.StockDocID)
                                .Select(x => new Tuple<int, IEnumerable<ProductionInventoryDoc>>(x.Key.StockDocID, x.Select(z => z.Item2)));
                var utwcurDoc = new List<ProductionInventoryDoc>();
                foreach (var docGroup in mainDocGroup)
                {




                    // The issue document type comes from the order type or from the default system
                    // parameter, depending on the system setting. It and its correction type must
                    // both exist; otherwise pending changes are dropped and a ValidationError
                    // stops the whole return.
                    ProductionStockDocType currDoc;
                    if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
                    {
                        {
                            currDoc = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryDocOUT);
                        }
                    }
                    else
                    {
                        currDoc = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), (int)Globals.GetSystemParameters(Module.Defs.ParametersDefaultInventoryDocTypeIssue));
                    }
                    if (currDoc == null)
                    {
                        Session.DropChanges();
                        throw new ValidationError("Brak typu dokumentu magazynowego wydania związanego ze zleceniem!");
                    }
                    ProductionStockDocType currDocIssueCorDoc = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), currDoc.CorrectionID);
                    if (currDocIssueCorDoc == null)
                    {
                        Session.DropChanges();
                        throw new ValidationError("Brak typu dokumentu magazynowego korekty związanego ze zleceniem!");
                    }





                    int parentStockDocGruop = docGroup.Item1;

                    // Within the group the newest row comes first. Its BOM line is the one whose
                    // remaining QTYRequiredToReturn is consumed by every row in the group.
                    var issueLinies = docGroup.Item2.OrderByDescending(x => x.ID).ToList();

                    var materialIssueDoc = issueLinies?.FirstOrDefault();

                    var bomlineID = materialIssueDoc?.BOMLineID;


                    // A missing BOM line id falls back to 0. The site lookups below read the found
                    // line and its SourceSite.
                    var issueLinie = Session.Query<ProductionOrderBOM>().FirstOrDefault(x => x.ID == (bomlineID ?? 0));


                    int SiteID = issueLinie.SourceSite.ExtSiteID.ID;
                    string siteCode = issueLinie.SourceSite.SiteCode;


                    foreach (ProductionInventoryDoc doc in issueLinies ?? new List<ProductionInventoryDoc>())
                    {
                        // A row counts as already corrected when some document of this order names
                        // it as ParentDoc. Such rows are returned against their newest correction
                        // instead of the original issue.
                        bool isSubCorrection = Session.Query<ProductionInventoryDoc>().Where(z => z.Order.ID == ID).OrderByDescending(y => y.ID).FirstOrDefault(z => z.ParentDoc.ID == doc.ID) != null;
                        if (!isSubCorrection)
                        {

                            // The quantity returned from this row is the smaller of its QTY and
                            // the amount still required; the rest carries over to the next row.
                            // Example: QTY 10 with 4 required keeps 6, returns 4 and leaves 0. QTY
                            // 3 with 5 required keeps 0, returns 3 and leaves 2.
                            var wydqty = (doc.QTY - issueLinie.QTYRequiredToReturn) <= 0 ? 0 : (doc.QTY - issueLinie.QTYRequiredToReturn);

                            var wydqtyret = doc.QTY - wydqty;
                            if (wydqtyret != 0)
                            {
                                // Remaining requirement after this row: the shortfall when the row
                                // could not cover it, otherwise zero.
                                issueLinie.QTYRequiredToReturn = (doc.QTY - issueLinie.QTYRequiredToReturn) <= 0 ? Math.Abs(doc.QTY - issueLinie.QTYRequiredToReturn) : 0;

                                ProductionInventoryDoc issueCorrDocLineValidDocIssue = AddReturnLine(doc, Math.Abs(wydqtyret), isSubCorrection);
                                utwcurDoc.Add(issueCorrDocLineValidDocIssue);
                            }
                        }
                        else
                        {
                            // Same split as above, based on the quantity after correction.
                            // Example: 7 after correction with 10 required gives 0 staying, 7 to
                            // correct and 3 still required for later rows.
                            decimal toReturnValue = doc.QTYAfterCorrection - issueLinie.QTYRequiredToReturn <= 0 ? 0 : doc.QTYAfterCorrection - issueLinie.QTYRequiredToReturn ?? 0;

                            decimal toCorrValue = doc.QTYAfterCorrection - toReturnValue ?? 0;

                            // Nothing is corrected once the requirement is already zero, so the
                            // row is skipped without a line.
                            if (toCorrValue == 0)
                            {
                                continue;
                            }

                            issueLinie.QTYRequiredToReturn = doc.QTYAfterCorrection - issueLinie.QTYRequiredToReturn <= 0 ? Math.Abs(doc.QTYAfterCorrection.GetValueOrDefault() - issueLinie.QTYRequiredToReturn) : 0;

                            // The line is built on the newest correction of this row, the highest
                            // ID with it as ParentDoc, so repeated returns chain onto the latest
                            // correction.
                            ProductionInventoryDoc docToCorrect = Session.Query<ProductionInventoryDoc>().OrderByDescending(z => z.ID).FirstOrDefault(z => z.Order.ID == this.ID && z.ParentDoc.ID == doc.ID);

                            ProductionInventoryDoc issueCorrDocLineValidDocIssue = AddReturnLine(docToCorrect, Math.Abs(toCorrValue), isSubCorrection);
                            utwcurDoc.Add(issueCorrDocLineValidDocIssue);
                        }
                    }

                }


                // Created return lines are split by site and then by the document they correct,
                // and each subgroup becomes one InventoryDocument. Site code and document type are
                // taken from the first line of the site group.
                var utwcurDocGroup = utwcurDoc.GroupBy(c => c.Site.ID);


                foreach (var group in utwcurDocGroup)
                {

                    var utwcurDocKorGroup = group.GroupBy(c => c.CorrectionToID);
                    foreach (var groupKor in utwcurDocKorGroup)
                    {
                        // The header uses the current user name, today's date as a short date
                        // string and the contractor code looked up from sales orders by this
                        // order's ID.
                        var doc = new InventoryDocument { InventoryCode = group.FirstOrDefault().Site.SiteCode, DocumentType = group.FirstOrDefault().DocExtType, ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName, IssueDate = DateTime.Today.ToShortDateString(), ContractorCode = IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID), CorrectionToID = groupKor.Key };

                        foreach (var item in groupKor)
                        {
                            // Each position carries the new line's quantity and the parent row's
                            // original and corrected quantities. A null BOMLineID becomes 0, and a
                            // missing parent gives 0 quantities and null position ids.
                            doc.DocumentPositions.Add(new InventoryDocumentPosition
                            {
                                Id = item.StockDocID,
                                Quantity = item.QTY,
                                Price = item.ItemPrice,
                                ProductId = item.Item.HMID,
                                ProductCode = item.Item.ItemCode,
                                BOMLineID = item.BOMLineID ?? default(int),
                                OriginalQuantity = item.ParentDoc?.QTY ?? 0,
                                ToCorrectionQuantity = item.ParentDoc?.QTYAfterCorrection ?? 0,
                                PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(Integration.Model.Enums.IsAfterCorrection.After)
                                {
                                    Id = item.StockDocLineID,
                                    CorrectionToLp = item.CorrectionToLP,
                                    CorrectionType = Integration.Model.Enums.CorrectionType.Quantity,
                                    Quantity = item.QTY
                                },
                                UnitOfMeasure = item.Item.UoM,
                                IDPoz = item.ParentDoc?.StockDocID,
                                IDPozKoryg = item.ParentDoc?.StockDocLineID
                            });
                        }
                        // The settings flag decides whether the correction goes to the buffer. The
                        // document is created under the fixed code "PZF" with this order's
                        // DocNumber and the corrected document's id.
                        bool correctionBuffer = Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);
                        var resultCreateDoc = IntegrationService.CreateIssueCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID, "PZF", DocNumber, groupKor.Key, correctionBuffer);
                        if (resultCreateDoc is Success successCreateDoc)
                        {
                            // Only a Success that carries IssueDocumentInfo is accepted; any other
                            // return value is treated as a failed creation.
                            if (successCreateDoc.ReturnValue is Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo issueCreatedDoc)
                            {
                                var listHMDocResultInfo = new List<HMDocResultInfo>();
                                var hmDocResultInfo = new HMDocResultInfo();

                                hmDocResultInfo.IdMG = issueCreatedDoc.StockDocumentId;

                                foreach (var issuePositionInfo in issueCreatedDoc.LpToPositionInfoList)
                                {
                                    // A position without info is recorded as -1, so IdsMZ keeps
                                    // one entry per returned position in list order.
                                    hmDocResultInfo.IdsMZ.Add(issuePositionInfo.Item2?.DocumentPositionId ?? -1);
                                }
                                listHMDocResultInfo.Add(hmDocResultInfo);

                                // The created document is reassigned to the logged-in user before
                                // the script hook runs.
                                GlobalIntegration.ChangeUserOnDocument(Globals.BISession.DBSAConnection, issueCreatedDoc.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");

                                try
                                {
                                    // The script receives the created document ids. Any exception
                                    // it throws is rethrown as a ValidationError naming the hook
                                    // and carrying its message.
                                    Script?.AfterMakingReturns(listHMDocResultInfo);
                                }
                                catch (Exception e)
                                {
                                    throw new ValidationError($"Problem podczas wykonywania skryptu 'AfterMakingReturns'.\n{e.Message}");
                                }


                            }
                            else
                            {
                                throw new ValidationError(
                                    "Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                            }
                        }
                        else
                        {
                            // A failed creation drops pending session changes before throwing. The
                            // integration's message is included when the result is an Error.
                            Session.DropChanges();
                            if (resultCreateDoc is Error errorCreateDoc)
                            {
                                throw new ValidationError($"Nie można wystawić dokumentu. \n\"{errorCreateDoc.Message}\"");
                            }
                            else
                                throw new ValidationError(
                                    "Nie można wystawić dokumentu.\nObiekt interacji OLE Automation nie może wystawić dokumentu.");
                        }
                    }
                }


                // The cast requires Session to be a UnitOfWork. If committing fails, pending
                // changes are dropped and the exception is rethrown.
                try
                {
                    ((UnitOfWork)Session).CommitChanges();
                    // Return requests are cleared only after the commit succeeds, so these zeros
                    // stay pending in the session and are not saved by this commit.
                    foreach (ProductionOrderBOM boms in ProductionOrderBOMs)
                    {
                        boms.QTYRequiredToReturn = 0;
                        // QTYToReturn belongs to the order itself. Resetting it once per BOM line
                        // gives the same result as resetting it once.
                        QTYToReturn = 0;
                    }
                    return true;
                }
                catch
                {
                    Session.DropChanges();
                    throw;
                }
            }
            // No BOM line needed a return, so no document was created.
            return false;
        }

        /// <summary>
        /// Order script hook. The methods here call it only through null-conditional calls, so a
        /// null value skips both BeforeIncomeDocumentCreation and AfterMakingReturns.
        /// </summary>
        public IOrderScript Script { get; set; }


        /// <summary>
        /// Checks each distinct source site of the BOM lines once with Inventory.IsSiteValid. Its
        /// return value is ignored, so any effect comes from that call itself.
        /// </summary>
        public void ValidatePositionsInventory()
        {
            var groupedPositions = ProductionOrderBOMs
                .Cast<ProductionOrderBOM>()
                .GroupBy(pos => new { pos.SourceSite })
                .Select(g => new { g.Key.SourceSite })
                .ToList();

            for (int i = 0; i < groupedPositions.Count; i++)
            {
                Inventory.IsSiteValid(groupedPositions[i].SourceSite);
            }
        }

        /// <summary>
        /// Same check for the distinct destination sites of the trash lines.
        /// </summary>
        public void ValidateTrashPositionsInventory()
        {
            var groupedPositions = ProductionOrderTrashes
                .Cast<ProductionOrderTrash>()
                .GroupBy(pos => new { pos.DestSite })
                .Select(g => new { g.Key.DestSite })
                .ToList();

            for (int i = 0; i < groupedPositions.Count; i++)
            {
                Inventory.IsSiteValid(groupedPositions[i].DestSite);
            }
        }
    }
}
