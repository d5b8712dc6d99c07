/*
 * Issues warehouse documents for a production order through the integration service and holds the
 * order's persisted columns. MakeReturnStockDocForDelivery turns the unreturned remainder of one
 * issued inventory line into a quantity correction. MakeTrashIncomeStockDoc groups waste lines by
 * destination site and issues one receipt document per site. Both build InventoryDocument objects
 * for IntegrationService, reassign the created stock document to the current user and pass the
 * resulting IDs to the order script; an integration failure drops pending session changes and
 * raises ValidationError, and the shared Session is committed as a UnitOfWork only once every call
 * has succeeded. The verification and fill methods check or prepare BOM quantities before issuing
 * or returning, and a raw SQL query lists documents still open to correction for a delivery
 * reservation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Config;
using PrilaDex.Manufacturing.Core.ConfigObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.IO.Parsers;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Exceptions;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Core.BaseObjects.Documents.Matchings;
using PrilaDex.Manufacturing.Core.Business.TransactionPoint;
using DevExpress.XtraTab;
using PrilaDex.OnlineLicencing.Interfaces;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraDataLayout;
using PrilaDex.Common.Defs;
using PrilaDex.Manufacturing.Module;
using Common = PrilaDex.Defs.Common;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Templates;
using PrilaDex.Common.BaseObjects.Services;
using System.Data;
using PrilaDex.Manufacturing.Core.IO.Models.ProductionOrderAssembly;
using Symfonia.Common.Accessories.Types;
using PrilaDex.Manufacturing.Core.Accessories.Classes;
using DevExpress.Xpo.DB;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Common;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionOrder : XPCustomObject
    {
        /// <summary>
        /// Creates a return, sent as a quantity correction, for one issued inventory line. It is
        /// refused in Auto flush mode and when the matching BOM line has nothing issued, and it
        /// returns only what has not come back yet. It returns true after committing and throws
        /// ValidationError otherwise.
        /// </summary>
        public bool MakeReturnStockDocForDelivery(ProductionInventoryDoc docline)
        {
            ValidationMessage = "";

            // Reloads the order's inventory document collection from the database before any
            // quantities are read.
            ProductionInventoryDocs.Reload();
            var orderDocs = new List<ProductionInventoryDoc>();

            // In Auto mode lines cannot be picked one by one, so a single-line return is rejected.
            if (MaterialFlushMethod == MaterialFlushMethod.Auto)
                throw new ValidationError("Nie można wskazać pozycji w trybie automatycznym!");

            // Finds the BOM line the inventory line was issued against; its issued quantity is
            // read directly, so the line is expected to exist.
            ProductionOrderBOM bom = Session.Query<ProductionOrderBOM>()
                .FirstOrDefault(x => x.ID == docline.BOMLineID);

            // If nothing was issued on the BOM line, there is nothing to return.
            if (bom.QTYIssued <= 0)
                throw new ValidationError("Pozycja została już zwrócona " + docline.Item.ItemCode);
            
            // Collects earlier return documents whose parent is this line, grouped by item, with
            // QTYReturned as the sum of their QTY. The sums are compared through Math.Abs below,
            // so stored return quantities may be negative. Only the first group is used
            // afterwards.
            var returnedItems = docline.ProductionInventoryDocCollection.Where(returns => returns.ParentDoc == docline).OrderByDescending(returns => returns.ID).GroupBy(returns => new {returns.Item})
                .Select(g => new {
                    Item = g.Key.Item,           
                    QTYReturned = g.Sum(x=>x.QTY),
                    Documents = g.Select(x=>x).ToList()
                }).ToList();

            // Example: line QTY 10 and earlier returns summing to -10 gives 10 >= 10, so the line
            // counts as fully returned and is rejected.
            if (returnedItems.Count > 0 && Math.Abs(returnedItems[0].QTYReturned) >= docline.QTY)
                throw new ValidationError($"Pozycja została już zwrócona {docline.Item.ItemCode}");

            // The amount to return is the line quantity minus what came back. Example: QTY 10 with
            // returns summing to -4 gives 6, so AddReturnLine builds a return line for 6. Rounding
            // to four places drops a residue below 0.00005; no line is then added, the loops below
            // do nothing, and the method still commits and returns true.
            if (Math.Round(docline.QTY - (returnedItems.Count > 0 ? Math.Abs(returnedItems[0].QTYReturned) : 0),4) > 0)
                orderDocs.Add(AddReturnLine(docline, docline.QTY - (returnedItems.Count > 0 ? Math.Abs(returnedItems[0].QTYReturned) : 0)));

            // Return lines are split by site, and one InventoryDocument header is built for each
            // site.
            var sitesGrouping = orderDocs.GroupBy(c => c.Site.ID);
            foreach (var sg in sitesGrouping)
            {
                // Within a site, lines are grouped again by the document they correct, and each
                // group is sent in its own correction call with that key.
                var groupincbyCorrectionDocument = sg.GroupBy(v => v.CorrectionToID);
                
                // The inventory code and document type come from the first line of the site group;
                // the contractor code is looked up from sales orders linked to this order's ID.
                var doc = new InventoryDocument
                {
                    InventoryCode = sg.FirstOrDefault().Site.SiteCode,
                    DocumentType = sg.FirstOrDefault().DocExtType,
                    ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    ContractorCode = IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID),
                    CorrectionToID = sg.Key
                };

                foreach(var correctionGroup in groupincbyCorrectionDocument)
                {
                    foreach (var line in correctionGroup)
                    {
                        // Each position carries the return quantity and, through ParentDoc, the
                        // original line's quantity, its quantity after correction and its stock
                        // document IDs. When there is no parent these fall back to 0 or to the
                        // line's own StockDocID.
                        doc.DocumentPositions.Add(new InventoryDocumentPosition()
                        {
                            Id = line.StockDocID,
                            Quantity = line.QTY,
                            Price = line.ItemPrice,
                            ProductId = line.Item.HMID,
                            ProductCode = line.Item.ItemCode,
                            UnitOfMeasure = line.Item.UoM,
                            BOMLineID = line.BOMLineID ?? 0,
                            OriginalQuantity = line.ParentDoc?.QTY ?? 0,
                            ToCorrectionQuantity = line.ParentDoc?.QTYAfterCorrection ?? 0,
                            PositionCorrectionInfo = new IntegrationPositionCorrectionInfo(IsAfterCorrection.Before)
                            {
                                Id = line.StockDocLineID,
                                CorrectionToLp = line.CorrectionToLP,
                                CorrectionType = CorrectionType.Quantity,
                                Quantity = line.QTY,
                            },
                            IDPoz = line.ParentDoc?.StockDocID ?? line.StockDocID,
                            IDPozKoryg = line.ParentDoc?.StockDocLineID,
                        });
                    }

                    // Issues the correction document for this group, passing the order's ID and
                    // DocNumber and the group's correction key.
                    var result = IntegrationService.CreateIssueCorrectionDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID, "PZF", DocNumber, correctionGroup.Key);

                    // A Success alone is not enough: its ReturnValue must also be an
                    // IssueDocumentInfo, otherwise a ValidationError is raised and session changes
                    // are not dropped.
                    if(result is Success resultSuccess)
                    {
                        if(resultSuccess.ReturnValue is IssueDocumentInfo infoObj)
                        {
                            var infos = new List<HMDocResultInfo>();
                            var hmInfo = new HMDocResultInfo();
                            hmInfo.IdMG = infoObj.StockDocumentId;
                            
                            foreach(var positionInfo in infoObj.LpToPositionInfoList)
                            {
                                // Adds one entry per returned position, using -1 where the
                                // integration gave no position info, so IdsMZ stays aligned with
                                // LpToPositionInfoList.
                                hmInfo.IdsMZ.Add(positionInfo.Item2?.DocumentPositionId ?? -1);
                            }
                            infos.Add(hmInfo);
                            // Reassigns the created stock document to the logged-in user.
                            ChangeUserOnDocument(Globals.BISession.DBSAConnection, infoObj.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID, "MG");

                            try
                            {
                                // The script hook is optional; any exception it throws is
                                // rewrapped as a ValidationError that names the hook, so callers
                                // see one exception type.
                                this.Script?.AfterIssueCorrectionDocumentCreation(infos);
                            }
                            catch (Exception ex)
                            {
                                throw new ValidationError("Problem podczas wykonywania skryptów '" + nameof(IOrderScript.AfterIssueCorrectionDocumentCreation) + "'.\n" + ex.Message);
                            }
                        }
                        else
                        {
                            throw new ValidationError("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                        }
                    }
                    else
                    {
                        // On failure the pending session changes are discarded before throwing,
                        // and the Error's message is included when the result carries one.
                        Session.DropChanges();
                        if (result is Error resultError)
                            throw new ValidationError("Nie można wystawić dokumentu. " + Environment.NewLine + resultError.Message);

                        throw new ValidationError("Nie można wystawić dokumentu.\nObiekt interacji OLE Automation nie może wystawić dokumentu.");
                    }
                }
            }

            ((UnitOfWork)Session).CommitChanges();

            // Reached only after every correction call succeeded and the changes were committed
            // above; that commit needs the Session to be a UnitOfWork.
            return true;
        }

        /// <summary>
        /// Issues waste receipt documents for all trash lines with QTYToPut above zero, one per
        /// destination site, in site order. It returns false when there is nothing to put or the
        /// user lacks rights to a site. On success it clears QTYToPut, moves an Open order to
        /// InProgress and commits.
        /// </summary>
        public bool MakeTrashIncomeStockDoc()
        {
            ValidationMessage = "";
            // Trash positions are validated first, before any grouping or integration call.
            ValidateTrashPositionsInventory();

            // Lines with QTYToPut of zero or less are skipped; grouping by DestSite yields one
            // document per site.
            var sitesGrouping = ProductionOrderTrashes.Cast<ProductionOrderTrash>().Where(pos => pos.QTYToPut > 0)
                .GroupBy(pos => new { pos.DestSite })
                .Select(g => new
                {

                    DestSite = g.Key.DestSite,
                    Lines = g.Select(x => x).ToList()

                }).OrderBy(x => x.DestSite).ToList();

            if (sitesGrouping.Count == 0)
                return false;

            for (int i = 0; i < sitesGrouping.Count; i++)
            {
                // Permission is checked per site inside the loop, so when a later site fails this
                // check, documents for earlier sites have already been issued, and the method
                // returns false without committing.
                if (!ProductionSites.CheckSitePermission(sitesGrouping[i].DestSite.ID.ToString()))
                {
                    XtraMessageBox.Show($"Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu {sitesGrouping[i].DestSite.Description}");
                    return false;
                }

                ProductionStockDocType stockDocType;
                // A system parameter decides where the receipt document type comes from: the order
                // type's InventoryTrashDocIN key, or a default type ID stored as text in the
                // system settings.
                if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
                    stockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), OrderType.InventoryTrashDocIN);
                else
                {
                    string docId = Session.Query<ProductionSysSettings>().FirstOrDefault(x => x.SettingID == Module.Defs.ParametersDefaultInventoryDocTypeIncomeTrash).SettingValue;

                    // A missing or non-numeric setting leaves the document type null, which is
                    // rejected below.
                    if (!String.IsNullOrEmpty(docId) && int.TryParse(docId, out int temp))
                        stockDocType = (ProductionStockDocType)Session.GetObjectByKey(typeof(ProductionStockDocType), temp);
                    else
                        stockDocType = null;
                }
                // Without a document type, pending changes are dropped and the whole operation
                // stops.
                if (stockDocType == null)
                {
                    Session.DropChanges();
                    throw new ValidationError("Brak typu dokumentu magazynowego przyjęcia odpadu związanego ze zleceniem!");
                }

                // IssueDate is written in the short date format of the current culture.
                var doc = new InventoryDocument
                {
                    DocumentType = stockDocType.Code,
                    InventoryCode = sitesGrouping[i].Lines.FirstOrDefault().DestSite.SiteCode,
                    ReceivedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    IssueDate = DateTime.Today.ToShortDateString(),
                    ContractorCode = IntegrationService.GetContractorCodeFromSalesOrders(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), ID)
                };
                foreach (ProductionOrderTrash line in sitesGrouping[i].Lines)
                {
                    // BOMLineID is filled with the trash line's own ID.
                    doc.DocumentPositions.Add(new InventoryDocumentPosition()
                    {
                        Quantity = line.QTYToPut,
                        Price = line.UnitPrice,
                        ProductId = line.Item.HMID,
                        ProductCode = line.Item.ItemCode,
                        UnitOfMeasure = line.Item.UoM,
                        BOMLineID = line.ID
                    });
                }

                // The receipt's group is passed to the integration call; orders without a receipt
                // use AllGroups.
                int group = (int)(Receipt?.ReceiptGroup ?? ReceiptGroup.AllGroups);

                // Passes the flag from Globals.CanDocBuffor for the trash setting along with the
                // receipt group.
                var result = IntegrationService.CreateIssueDocument(Globals.SqlConnectionToConnectionString(Globals.BISession.DBSAConnection), doc, ID, DocNumber, "PZF",
                    Globals.CanDocBuffor(Module.Defs.SETTINGS_MANUFACTURE_TRASHTOBUFOR), 1, "",group);


                if (result is Success resultSuccess)
                {
                    if (resultSuccess.ReturnValue is IssueDocumentInfo returnObj)
                    {
                        var infos = new List<HMDocResultInfo>();
                        var hmInfo = new HMDocResultInfo();
                        hmInfo.IdMG = returnObj.StockDocumentId;
                        // Collects one position ID per returned position, with -1 where none came
                        // back; ChangeUserOnDocument inside this loop reassigns the same stock
                        // document on each pass.
                        foreach (var positionInfo in returnObj.LpToPositionInfoList)
                        {
                            hmInfo.IdsMZ.Add(positionInfo.Item2?.DocumentPositionId ?? -1);
                            ChangeUserOnDocument(Globals.BISession.DBSAConnection, returnObj.StockDocumentId, Globals.BISession.UserInfo.CurrentUserData.UserID,"MG");
                        }
                        infos.Add(hmInfo);

                        // Unlike the return path, exceptions from this script hook are not
                        // rewrapped and propagate as thrown.
                        this.Script?.AfterIncomeTrashDocumentCreation(infos);
                    }
                    else
                    {
                        throw new ValidationError("Problem podczas wystawieniem dokumentu.\nObiekt integracji OLE Automation nie otrzymał prawidłowych informacji zwrotnych.");
                    }
                }
                else
                {
                    // Failure drops pending session changes before throwing, so nothing from this
                    // run is committed locally.
                    Session.DropChanges();
                    if (result is Error resultError)
                        throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + resultError.Message);

                    throw new ValidationError("Nie można wystawić dokumentu." + Environment.NewLine + "Obiekt interacji OLE Automation nie może wystawić dokumentu.");
                }
            };

            try
            {
                // Clears QTYToPut on every trash line, so a second call finds no line above zero
                // and returns false instead of putting the same quantities again.
                foreach (ProductionOrderTrash orderTrash in ProductionOrderTrashes)
                    orderTrash.QTYToPut = 0;

                // An Open order becomes InProgress once waste has been received; other statuses
                // are kept.
                if (OrderStatus == ProductionOrderStatus.Open)
                    OrderStatus = ProductionOrderStatus.InProgress;

                // Commits only when the unit of work holds changed objects.
                if (Session.GetObjectsToSave().Count > 0)
                    ((UnitOfWork)Session).CommitChanges();

                return true;
            }
            catch
            {
                // Any failure while clearing or committing drops the session changes and rethrows
                // the original exception.
                Session.DropChanges();
                throw;
            }
        }

        /// <summary>
        /// Checks made before issuing materials: each BOM line's CalculatedQTYToGet must fit within
        /// its CurrentStock, and at least one line must have QTYRequiredToGet above zero. It throws
        /// ValidationError at the first failure and leaves session changes as they are.
        /// </summary>
        public void VerifyCurrentStockQuantities()
        {
            //Spr weryfikacji ilosci magazynowej
            foreach (ProductionOrderBOM BOMLine in ProductionOrderBOMs)
            {
                if (BOMLine.CalculatedQTYToGet > BOMLine.CurrentStock)
                {
                    throw new ValidationError($"Brak wystarczającego stanu magazynowego dla pozycji {BOMLine.Item.ItemCode} w magazynie {BOMLine.SourceSite.SiteCode}");
                }
            }
            IEnumerable<ProductionOrderBOM> orderBomQuery = ProductionOrderBOMs.Where(line => line.QTYRequiredToGet > 0);
            if (orderBomQuery.Count() == 0)
            {
                throw new ValidationError("Brak pozycji do wydania!");
            }
        }
        /// <summary>
        /// Checks made before a return: no BOM line may ask to return more than was issued, and at
        /// least one line must have QTYRequiredToReturn above zero.
        /// </summary>
        public void VerifyReturns()
        {
            //Spr poprawnosci zwrotu
            foreach (ProductionOrderBOM BOMLine in ProductionOrderBOMs)
            {
                if (BOMLine.QTYRequiredToReturn > BOMLine.QTYIssued)
                {
                    // Only this branch drops session changes; the empty-return error below leaves
                    // them.
                    Session.DropChanges();
                    throw new ValidationError($"Ilość do zwrotu przekracza ilość wydaną dla pozycji {BOMLine.Item.ItemCode}");
                }
            }
            IEnumerable<ProductionOrderBOM> orderBomQuery = ProductionOrderBOMs.Where(line => line.QTYRequiredToReturn > 0);
            if (orderBomQuery.Count() == 0)
            {
                throw new ValidationError("Brak pozycji do zwrotu!");
            }
        }


        /// <summary>
        /// In Manual mode, sets each given line's QTYRequiredToGet to the outstanding planned
        /// quantity, capped by current stock; in other modes the lines are left unchanged. It
        /// always returns true.
        /// </summary>
        public bool FillMaterialsToGet(List<ProductionOrderBOM> bomList)
        {
            ValidationMessage = "";

            if (MaterialFlushMethod == MaterialFlushMethod.Manual)
            {
                foreach (ProductionOrderBOM line in bomList)
                {
                    // Example: planned 10, issued 4 and stock 3 gives 6, then capped to 3; an
                    // issued quantity above planned gives 0.
                    line.QTYRequiredToGet = line.QTYPlanned - line.QTYIssued > 0 ? line.QTYPlanned - line.QTYIssued : 0;
                    if (line.QTYRequiredToGet > line.CurrentStock)
                    {
                        line.QTYRequiredToGet = line.CurrentStock;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the mg IDs whose correction chain still has a nonzero net quantity for documents
        /// linked to the given delivery reservation.
        /// </summary>
        public List<int> GetMgIdsToCorrectionByDeliveryReservationId(int deliveryResrvationId)
        {
            var idsList = new List<int>();

            // Finds MZ rows linked to the reservation through ProductionDeliveryPwRelation and
            // takes their superkoryg values. It then sums ilosc over all MZ rows that share each
            // superkoryg and keeps those whose absolute sum is above zero, so both positive and
            // negative net totals qualify. The ID is an int, so interpolation inserts only digits
            // and a sign.
            var query = $@"select mg.id as mgId from 
                           (
                           select superkoryg, abs(sum(ilosc)) as qty from hm.MZ where superkoryg in(
                           select distinct superkoryg from hm.MZ 
                           where id in(select InventoryDocumentId from mf.ProductionDeliveryPwRelation where DeliveryReservationId={deliveryResrvationId})
                           ) 
                           group by superkoryg
                           ) as r
                           left join hm.mg on mg.id=r.superkoryg
                           where r.qty>0
                           ";

            // XPDataView maps the untyped result rows onto a single int column named mgId.
            SelectedData results = Session.ExecuteQuery(query);
            var xpDataView = new XPDataView();
            xpDataView.AddProperty("mgId", typeof(int));
            xpDataView.LoadData(results);

            foreach (DataViewRecord rec in xpDataView)
            {
                // When the left join finds no mg row the value is null, TryParse fails, and 0 is
                // added to the list.
                int.TryParse(rec["mgId"].ToString(), out int id);
                idsList.Add(id);
            }

            return idsList;
        }

        #region Database table 
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>(nameof(ID), ref fID, value); }
        }
        /// <summary>
        /// Delayed loading: the plan is read from the database only when first accessed.
        /// </summary>
        [Delayed(true)]
        [Persistent("PlanID")]
        public ProductionPlan Plan
        {
            get => GetDelayedPropertyValue<ProductionPlan>(nameof(Plan));
            set => SetDelayedPropertyValue(nameof(Plan), value);
        }
        public int OrderSource
        {
            get { return fOrderSource; }
            set { SetPropertyValue<int>(nameof(OrderSource), ref fOrderSource, value); }
        }
        [Persistent("OrderTypeID")]
        [Association(@"ProductionOrderReferencesProductionOrderType")]
        public ProductionOrderType OrderType
        {
            get { return fOrderType; }
            set { SetPropertyValue<ProductionOrderType>(nameof(OrderType), ref fOrderType, value); }
        }
        public PlanningPriority Priority
        {
            get { return fPriority; }
            set { SetPropertyValue<PlanningPriority>(nameof(Priority), ref fPriority, value); }
        }
        [Size(20)]
        public string Prefix
        {
            get { return fPrefix; }
            set { SetPropertyValue<string>(nameof(Prefix), ref fPrefix, value); }
        }
        public int Number
        {
            get { return fNumber; }
            set { SetPropertyValue<int>(nameof(Number), ref fNumber, value); }
        }
        [Size(20)]
        public string Sufix
        {
            get { return fSufix; }
            set { SetPropertyValue<string>(nameof(Sufix), ref fSufix, value); }
        }
        /// <summary>
        /// Unique together with OrderType, so a document number may repeat across order types but
        /// only once within a type.
        /// </summary>
        [Indexed("OrderType", Name = "iProductionOrder_DocNumber", Unique = true)]
        [Size(60)]
        public string DocNumber
        {
            get { return fDocNumber; }
            set { SetPropertyValue<string>(nameof(DocNumber), ref fDocNumber, value); }
        }
        /// <summary>
        /// MakeTrashIncomeStockDoc moves this from Open to InProgress.
        /// </summary>
        public ProductionOrderStatus OrderStatus
        {
            get { return fOrderStatus; }
            set { SetPropertyValue<ProductionOrderStatus>(nameof(OrderStatus), ref fOrderStatus, value); }
        }
        [Persistent("ParentOrderLineID")]
        public ProductionOrderBOM ParentOrderLine
        {
            get { return fParentOrderLine; }
            set { SetPropertyValue<ProductionOrderBOM>(nameof(ParentOrderLine), ref fParentOrderLine, value); }
        }
        /// <summary>
        /// The receipt's ReceiptGroup selects the group passed when waste documents are issued.
        /// </summary>
        [Size(50)]
        [Persistent("ReceiptID")]
        [Association(@"ProductionOrderReferencesProductionReceipt")]
        public ProductionReceipt Receipt
        {
            get { return fReceipt; }
            set { SetPropertyValue<ProductionReceipt>(nameof(Receipt), ref fReceipt, value); }
        }
        /// <summary>
        /// Hidden from designers but still persisted as ItemID.
        /// </summary>
        [Persistent("ItemID")]
        [Association(@"ProductionOrderReferencesProductionInventoryItem")]
        [DevExpress.Xpo.MemberDesignTimeVisibility(false)]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue<ProductionInventoryItem>(nameof(Item), ref fItem, value); }
        }
        /// <summary>
        /// The decimal(28,5) columns keep five decimal places, while the return path rounds
        /// remainders to four.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal QTYAll
        {
            get { return fQTYAll; }
            set { SetPropertyValue<decimal>(nameof(QTYAll), ref fQTYAll, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal QTYPlanned
        {
            get { return fQTYPlanned; }
            set { SetPropertyValue<decimal>(nameof(QTYPlanned), ref fQTYPlanned, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal QTYRejected
        {
            get { return fQTYRejected; }
            set { SetPropertyValue<decimal>(nameof(QTYRejected), ref fQTYRejected, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal LotSize
        {
            get { return fLotSize; }
            set { SetPropertyValue<decimal>(nameof(LotSize), ref fLotSize, value); }
        }
        [Size(20)]
        public string ItemUoM
        {
            get { return fItemUoM; }
            set { SetPropertyValue<string>(nameof(ItemUoM), ref fItemUoM, value); }
        }
        [Persistent("DestSiteID")]
        [Association(@"ProductionOrderReferencesProductionSites")]
        public ProductionSites DestSite
        {
            get { return fDestSite; }
            set { SetPropertyValue<ProductionSites>(nameof(DestSite), ref fDestSite, value); }
        }
        /// <summary>
        /// Auto blocks MakeReturnStockDocForDelivery, and Manual turns on the quantity fill in
        /// FillMaterialsToGet.
        /// </summary>
        public MaterialFlushMethod MaterialFlushMethod
        {
            get { return fMaterialFlushMethod; }
            set { SetPropertyValue<MaterialFlushMethod>(nameof(MaterialFlushMethod), ref fMaterialFlushMethod, value); }
        }
        public PriceCalculateType PriceCalculateType
        {
            get { return fPriceCalculateType; }
            set { SetPropertyValue<PriceCalculateType>(nameof(PriceCalculateType), ref fPriceCalculateType, value); }
        }
        /// <summary>
        /// Unlimited size maps to the provider's largest text type.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue<string>(nameof(Comments), ref fComments, value); }
        }
        [Size(50)]
        public string GLDocNR
        {
            get { return fGLDocNR; }
            set { SetPropertyValue<string>(nameof(GLDocNR), ref fGLDocNR, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal CalcStockValue
        {
            get { return fCalcStockValue; }
            set { SetPropertyValue<decimal>(nameof(CalcStockValue), ref fCalcStockValue, value); }
        }
        #endregion
    }
}
