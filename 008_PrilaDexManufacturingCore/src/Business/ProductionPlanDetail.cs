/*
 * Persists lines of a production plan as a tree: each line points to its Parent and owns its
 * children through ProductionPlanDetailCollection, and PositionType marks it as, for example, a
 * main product, receipt, semi-product or operation. Quantities flow downward: when QTYFromSite is
 * edited, OnChanged recomputes QTYToMake and calls RecalculateSubDetailQTYs, which sets child
 * planned quantities or operation times from the parent's remaining quantity and recurses into
 * semi-products. Replacing a semi-product's Receipt, or calling RemoveSubStructure, deletes the
 * children and turns the line into a Receipt line taken wholly from stock. Read-only stock
 * properties query the Inventory and Receipt services on each access, and ProductionPlanRelations
 * links an operation line to a predecessor line with a delay and a direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using Symfonia.Common;

using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public partial class ProductionPlanDetail : XPCustomObject
    {
        /// <summary>
        /// Per-instance identifier filled only in AfterConstruction, which XPO runs for newly
        /// created objects and not for objects loaded from the database, so it stays null for
        /// loaded lines; it is exposed through the non-persistent ObjectGuid and never stored.
        /// </summary>
        private string objectguid = null;
        public ProductionPlanDetail(Session session) : base(session) { }

        /// <summary>
        /// Runs once when a new line is created in code, so every new line gets a fresh GUID string
        /// before any property is set.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            this.objectguid = Guid.NewGuid().ToString();
        }

        // Oblicz ilość dla pozycji podrzędnych (właściwe zamówienia na materiały w planie produkcyjnym)
        public void RecalculateSubDetailQTYs(ProductionPlanDetail masterdetail)
        {
            // Only lines that have a Receipt, sit below the top BOM level and are of Receipt or
            // SemiProduct type have children to recalculate; for anything else the method returns
            // without changes, which also stops the recursion below.
            if (masterdetail.Receipt != null && masterdetail.BOMLevel > 0 && (masterdetail.PositionType == PositionType.Receipt || masterdetail.PositionType == PositionType.SemiProduct))
            {
                // Filters the master's own child collection in memory to the rows whose Parent is
                // the master, so only direct children are visited here and deeper levels are
                // reached by recursion.
                var subDetails = new XPCollection<ProductionPlanDetail>(masterdetail.ProductionPlanDetailCollection, new BinaryOperator("Parent", masterdetail));
                {
                    // The collection was just constructed, so the Count check is what actually
                    // skips masters with no children.
                    if (subDetails != null && subDetails.Count > 0)
                    {
                        // Przelicz wszystkie pozycje podrzędne (komponenty, półprodukty)
                        // na jakie zostanie rozbity półprodukt i utwórz potomków tego komponentu.
                        foreach (ProductionPlanDetail p in subDetails)
                        {
                            #region ---Przelicz ilość planowaną dla pozycji planu, które nie są operacjami---
                            if (p.PositionType != PositionType.Operation)
                            {
                                // Remaining quantity the master must make; a null QTYFromSite is
                                // treated as nothing taken from stock. Example: QTYPlanned 10,
                                // QTYFromSite 4 gives 6, and with a child QTYBase of 2.5 the child
                                // is planned at 15. A null QTYPlanned makes the result null.
                                System.Decimal? qtyRequired = (masterdetail.QTYFromSite != null ? masterdetail.QTYPlanned - masterdetail.QTYFromSite : masterdetail.QTYPlanned);
                                p.QTYPlanned = qtyRequired * p.QTYBase;

                                #region --Uwzględnij procent zapasu produkcyjnego jako straty--
                                // Scrap is added only when the global session runs in Forte mode
                                // and the schedule settings enable material scrap calculation;
                                // otherwise the child keeps the plain base-quantity result.
                                if (Globals.BISession.Forte && Globals.BISession.Parameters.ScheduleSettings.EnableMaterialScrapCalculation)
                                {
                                    // The casts below need QTYPlanned to have a value and the
                                    // child to have a ReceiptBOM with an Item, since ReceiptBOM
                                    // and its Item are dereferenced directly.
                                    if (p.ReceiptBOM.ScrapPercentage > 0)
                                    {
                                        if (p.ReceiptBOM.Item.QTYPrecision == QuantityPrecision.PrecisionInt)
                                        {
                                            // Whole-unit items are rounded up after adding scrap.
                                            // Example: planned 15 with 10% scrap gives 15 + 1.5 =
                                            // 16.5, and Math.Ceiling makes it 17.
                                            p.QTYPlanned = Math.Ceiling((System.Decimal)p.QTYPlanned + (System.Decimal)p.QTYPlanned * (System.Decimal)p.ReceiptBOM.ScrapPercentage / 100);
                                        }
                                        else
                                        {
                                            // Other items are rounded to the number of decimal
                                            // places given by the numeric value of the item's
                                            // precision enum; Math.Round uses banker's rounding
                                            // here, so an exact midpoint goes to the even digit.
                                            p.QTYPlanned = Math.Round((System.Decimal)p.QTYPlanned + (System.Decimal)p.QTYPlanned * (System.Decimal)p.ReceiptBOM.ScrapPercentage / 100, (int)p.ReceiptBOM.Item.QTYPrecision);
                                        }
                                    }
                                }
                                #endregion

                                // Children start with nothing taken from stock, so any earlier
                                // stock assignment on a child is discarded and the full planned
                                // quantity becomes its quantity to make.
                                p.QTYFromSite = 0;
                                p.QTYToMake = p.QTYPlanned;

                                if (p.PositionType == PositionType.SemiProduct && p.Receipt != null)
                                {
                                    // Descends into the semi-product with its QTYFromSite now
                                    // zero, so its whole QTYPlanned drives its own children; the
                                    // guard at the top of the method stops at lines without a
                                    // Receipt or at BOM level 0.
                                    RecalculateSubDetailQTYs(p);
                                }
                            }
                            #endregion

                            #region ---Przelicz czas planowany dla operacji---
                            else
                            {
                                // Operations get time instead of quantity: remaining master
                                // quantity times the operation's base value. Example: planned 10,
                                // from stock 4, QTYBase 0.5 gives 3. If either master quantity is
                                // null, the lifted subtraction yields null and PlanedTime becomes
                                // null.
                                p.PlanedTime = (masterdetail.QTYPlanned - masterdetail.QTYFromSite) * p.QTYBase;
                            }
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// XPO calls this from SetPropertyValue after every property change, including changes made
        /// inside this method, so assignments here re-enter it with their own property name.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            // Values being read from or written to the database must not trigger recalculation or
            // deletion of children.
            if (IsLoading || IsSaving) return;

            #region --Poniżej logika wykonująca się tylko dla klienta obiektu--
            // While the plan is building its structure, lines are created and filled in bulk, so
            // the cascading logic below is switched off; a line with no Plan also skips it.
            if (this.Plan != null && !this.Plan.IsStructureBuilding)
            {
                if (propertyName == "QTYFromSite" && PositionType != PositionType.Operation)
                {
                    // Only a new stock quantity from 0 up to but not including QTYPlanned triggers
                    // the cascade; null, negative, equal or larger values change nothing here, and
                    // a null QTYPlanned makes the comparison false.
                    if (newValue != null && (decimal)newValue >= 0 && (decimal)newValue < QTYPlanned)
                    {
                        // Example: QTYPlanned 10 and a new QTYFromSite of 4 set QTYToMake to 6,
                        // and the children are then replanned from that 6.
                        QTYToMake = (QTYFromSite != null ? QTYPlanned - QTYFromSite : QTYPlanned);
                        RecalculateSubDetailQTYs(this);
                    }
                }

                // Fires only when a semi-product's existing Receipt is replaced; the first
                // assignment from null does nothing, so building a new line is unaffected.
                if (propertyName == "Receipt" && PositionType == PositionType.SemiProduct && oldValue != null)
                {
                    if (ProductionPlanDetailCollection.Count > 0)
                    {
                        // Deleting the children removes the structure exploded from the old
                        // receipt; with DeferredDeletion off these rows are physically removed
                        // when the session commits.
                        Session.Delete(ProductionPlanDetailCollection);
                    }

                    // Each assignment re-enters OnChanged; setting QTYFromSite equal to QTYPlanned
                    // fails the strict less-than test above, so no recalculation runs and the line
                    // ends fully covered from stock with nothing to make.
                    PositionType = PositionType.Receipt;
                    QTYFromSite = QTYPlanned;
                    QTYToMake = 0;
                }
            }
            #endregion
        }

        // Usuń strukturę podrzędną
        public void RemoveSubStructure()
        {
            // Children are deleted only for semi-products; for other types the line is still reset
            // to a Receipt line covered fully from stock.
            if (PositionType == PositionType.SemiProduct && ProductionPlanDetailCollection.Count > 0)
            {
                Session.Delete(ProductionPlanDetailCollection);
            }

            // PositionType is switched before Receipt is cleared, so the Receipt change
            // re-entering OnChanged no longer matches the SemiProduct branch and does not repeat
            // the deletion or reset.
            PositionType = PositionType.Receipt;
            QTYFromSite = QTYPlanned;
            QTYToMake = 0;
            Receipt = null;
        }

        /// <summary>
        /// Computed on every read through the Inventory service; the main product reads stock at
        /// its destination site, every other type at its source site, and 0 is returned when the
        /// item or the relevant site is missing.
        /// </summary>
        [DevExpress.Xpo.Delayed]
        public decimal CurrentStock
        {
            get
            {
                if (Item != null && SourceSite != null && PositionType != PositionType.MainProduct)
                {
                    return Inventory.GetCurrentStock(Session, Item.HMID, SourceSite.ID);
                }
                else if (Item != null && DestSite != null && PositionType == PositionType.MainProduct)
                {
                    return Inventory.GetCurrentStock(Session, Item.HMID, DestSite.ID);
                }

                return 0;
            }
        }

        /// <summary>
        /// Asks the Inventory service for the item's stock without passing any site; 0 when the
        /// line has no Item.
        /// </summary>
        [DevExpress.Xpo.Delayed]
        public decimal CurrentStockSum
        {
            get
            {
                if (Item != null)
                {
                    return Inventory.GetCurrentStockSum(Session, Item.HMID);
                }

                return 0;
            }
        }

        /// <summary>
        /// Quantity of this item that orders require at the line's source site, fetched on each
        /// read; 0 without an Item or SourceSite.
        /// </summary>
        [DevExpress.Xpo.Delayed]
        public decimal CurrentItemQtysRequiredForOrders
        {
            get
            {
                if (Item != null && SourceSite != null)
                {
                    return Inventory.GetItemQTYsRequiredForOrders(Session, Item.HMID, SourceSite.ID);
                }

                return 0;
            }
        }

        /// <summary>
        /// Quantity already manufactured for this line's receipt at its source site, fetched on
        /// each read; 0 without a Receipt or SourceSite.
        /// </summary>
        [DevExpress.Xpo.Delayed]
        public decimal CurrentManufacturedReceiptQTYs
        {
            get
            {
                if (Receipt != null && SourceSite != null)
                {
                    // The service class is named in full because inside this class the bare name
                    // Receipt refers to the Receipt property.
                    return PrilaDex.Manufacturing.Core.Services.Receipt.GetManufacturedReceiptQTYs(Session, Receipt.ID, SourceSite.ID);
                }

                return 0;
            }
        }

        /// <summary>
        /// Lazy filter over the direct children, evaluated again on every enumeration, so it
        /// reflects children added or deleted since the last read.
        /// </summary>
        public IEnumerable<ProductionPlanDetail> ChildOperations
        {
            get { return ProductionPlanDetailCollection.Where(operations => operations.PositionType == PositionType.Operation); }
        }

        public IEnumerable<ProductionPlanDetail> ChildSemiProducts
        {
            get { return ProductionPlanDetailCollection.Where(items => items.PositionType == PositionType.SemiProduct); }
        }

        /// <summary>
        /// Reading this property first writes QTYToMake onto the Receipt, QTYPlanned for the main
        /// product and QTYToMake for other lines, so Receipt and the chosen quantity must be
        /// non-null and the receipt's state changes as a side effect.
        /// </summary>
        public IEnumerable<ProductionReceiptBOM> ChildMaterials
        {
            get
            {
                if (PositionType == PositionType.MainProduct)
                {
                    Receipt.QTYToMake = (decimal)QTYPlanned;
                }
                else
                {
                    Receipt.QTYToMake = (decimal)QTYToMake;
                }

                var item = new List<ProductionReceiptBOM>();
                // Keeps the receipt's BOM lines that no child semi-product points to by reference
                // through ReceiptBOM, i.e. the materials not already exploded into their own
                // sub-structure; the semi-product list is re-enumerated for each BOM line.
                item = Receipt.ProductionReceiptBOMs.Where(items => !ChildSemiProducts.Any(p => ReferenceEquals(p.ReceiptBOM, items))).ToList();

                return item;
            }
        }

        /// <summary>
        /// Total QTYFromSite over every line of the same plan with the same Item and SourceSite
        /// objects, this line included. Example: two matching lines taking 3 and 5 from stock give
        /// 8. Plan must be set whenever SourceSite is.
        /// </summary>
        public decimal CurrentPlanQTYFromStock
        {
            get
            {
                if (SourceSite != null)
                {
                    // All rows share one key after the filter, so the grouping yields at most one
                    // group; nullable Sum skips null quantities and returns 0 rather than null, so
                    // reading Value is fine.
                    var totals = Plan.ProductionPlanDetails.Where(item => ReferenceEquals(item.Item, Item) && ReferenceEquals(item.SourceSite, SourceSite)).GroupBy(item => new { item.Item, item.SourceSite }, (key, g) => new { QTYTotalFromStock = g.Sum(x => x.QTYFromSite) }).ToList();
                    if (totals.Count() != 0)
                    {
                        return totals[0].QTYTotalFromStock.Value;
                    }
                }
                return 0;
            }
        }

        [DevExpress.Xpo.NonPersistent]
        public string ObjectGuid
        {
            get { return objectguid; }
        }

        #region --Field mappings--
        private int fID;
        /// <summary>
        /// Identity key generated by XPO when the row is inserted.
        /// </summary>
        [DevExpress.Xpo.Key(true)]
        public int ID
        {
            get { return fID; }
            set { base.SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionPlan fPlan;
        [DevExpress.Xpo.Persistent("PlanID"), DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionPlan")]
        public ProductionPlan Plan
        {
            get { return fPlan; }
            set { base.SetPropertyValue<ProductionPlan>("Plan", ref fPlan, value); }
        }

        private PositionType fPositionType;
        [DevExpress.Xpo.DisplayName("Rodzaj pozycji w szczegółach planu")]
        public PositionType PositionType
        {
            get { return fPositionType; }
            set { base.SetPropertyValue<PositionType>("PositionType", ref fPositionType, value); }
        }

        private int? fLP;
        public int? LP
        {
            get { return fLP; }
            set { base.SetPropertyValue<int?>("LP", ref fLP, value); }
        }

        /// <summary>
        /// Parent and ProductionPlanDetailCollection share one association name, forming the
        /// self-referencing tree; setting Parent adds this line to that parent's collection.
        /// </summary>
        private ProductionPlanDetail fParent;
        [DevExpress.Xpo.Persistent("ParentID")]
        [DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionPlanDetail")]
        public ProductionPlanDetail Parent
        {
            get { return fParent; }
            set { base.SetPropertyValue("Parent", ref fParent, value); }
        }

        private ProductionReceipt fReceipt;
        [DevExpress.Xpo.Persistent("ReceiptID"), DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionReceipt")]
        public ProductionReceipt Receipt
        {
            get { return fReceipt; }
            set { base.SetPropertyValue<ProductionReceipt>("Receipt", ref fReceipt, value); }
        }

        private int fElementID;
        public int ElementID
        {
            get { return fElementID; }
            set { base.SetPropertyValue<int>("ElementID", ref fElementID, value); }
        }

        private ProductionInventoryItem fItem;
        [DevExpress.Xpo.Persistent("ItemID"), DevExpress.Xpo.DisplayName("Pozycja magazynowa")]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { base.SetPropertyValue<ProductionInventoryItem>("Item", ref fItem, value); }
        }

        private DateTime? fDueDate;
        public System.DateTime? DueDate
        {
            get { return fDueDate; }
            set { base.SetPropertyValue<System.DateTime?>("DueDate", ref fDueDate, value); }
        }

        private PlanningPriority fPriority;
        public PlanningPriority Priority
        {
            get { return fPriority; }
            set { base.SetPropertyValue<PlanningPriority>("Priority", ref fPriority, value); }
        }

        private decimal? fQTYPlanned;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYPlanned
        {
            get { return fQTYPlanned; }
            set { base.SetPropertyValue<decimal?>("QTYPlanned", ref fQTYPlanned, value); }
        }

        private decimal? fQTYFromSite;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYFromSite
        {
            get { return fQTYFromSite; }
            set { base.SetPropertyValue<decimal?>("QTYFromSite", ref fQTYFromSite, value); }
        }

        private decimal? fQTYProduced;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYProduced
        {
            get { return fQTYProduced; }
            set { base.SetPropertyValue<decimal?>("QTYProduced", ref fQTYProduced, value); }
        }

        private decimal? fQTYToMake;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYToMake
        {
            get { return fQTYToMake; }
            set { base.SetPropertyValue<decimal?>("QTYToMake", ref fQTYToMake, value); }
        }

        private ProductionSites fDestSite;
        [DevExpress.Xpo.Persistent("DestSiteID")]
        public ProductionSites DestSite
        {
            get { return fDestSite; }
            set { base.SetPropertyValue<ProductionSites>("DestSite", ref fDestSite, value); }
        }

        private ProductionSites fSourceSite;
        [DevExpress.Xpo.Persistent("SourceSiteID")]
        public ProductionSites SourceSite
        {
            get { return fSourceSite; }
            set { base.SetPropertyValue<ProductionSites>("SourceSite", ref fSourceSite, value); }
        }

        /// <summary>
        /// Per-unit factor from the technology: multiplied by the parent's remaining quantity to
        /// give a child's planned quantity, or an operation's planned time.
        /// </summary>
        private decimal fQTYBase;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        [DevExpress.Xpo.DisplayName("Ilość bazowa w technologii")]
        public decimal QTYBase
        {
            get { return fQTYBase; }
            set { base.SetPropertyValue<decimal>("QTYBase", ref fQTYBase, value); }
        }

        /// <summary>
        /// Unit code the time aliases below read: 'rbg' is taken as hours, 's' as seconds and
        /// anything else as minutes.
        /// </summary>
        private string fUOM;
        [DevExpress.Xpo.Size(50)]
        [DevExpress.Xpo.DisplayName("JM")]
        public string UOM
        {
            get { return fUOM; }
            set { base.SetPropertyValue<string>("UOM", ref fUOM, value); }
        }


        private bool fFixedTime;
        public bool FixedTime
        {
            get { return fFixedTime; }
            set { base.SetPropertyValue<bool>("FixedTime", ref fFixedTime, value); }
        }

        private decimal? fPlanedTime;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? PlanedTime
        {
            get { return fPlanedTime; }
            set { base.SetPropertyValue<decimal?>("PlanedTime", ref fPlanedTime, value); }
        }

        private decimal? fSetupTime;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? SetupTime
        {
            get { return fSetupTime; }
            set { base.SetPropertyValue<decimal?>("SetupTime", ref fSetupTime, value); }
        }

        private ProductionOperation fOperation;
        [DevExpress.Xpo.Persistent("OperationID"), DevExpress.Xpo.DisplayName("Operacja technologiczna")]
        public ProductionOperation Operation
        {
            get { return fOperation; }
            set { base.SetPropertyValue<ProductionOperation>("Operation", ref fOperation, value); }
        }

        private int? fSequence;
        [DevExpress.Xpo.DisplayName("Indeks")]
        public int? Sequence
        {
            get { return fSequence; }
            set { base.SetPropertyValue<int?>("Sequence", ref fSequence, value); }
        }

        private ProductionMachineCenter fMachineCenter;
        [DevExpress.Xpo.Persistent("MachineCenterID"), DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionMachineCenter")]
        public ProductionMachineCenter MachineCenter
        {
            get { return fMachineCenter; }
            set { base.SetPropertyValue<ProductionMachineCenter>("MachineCenter", ref fMachineCenter, value); }
        }

        private ProductionMachine fMachine;
        [DevExpress.Xpo.Persistent("MachineID"), DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionMachine")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { base.SetPropertyValue<ProductionMachine>("Machine", ref fMachine, value); }
        }

        private decimal fOutputQTY;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal OutputQTY
        {
            get { return fOutputQTY; }
            set { base.SetPropertyValue<decimal>("OutputQTY", ref fOutputQTY, value); }
        }
        private int fMaxEntities;
        public int MaxEntities
        {
            get { return fMaxEntities; }
            set { base.SetPropertyValue<int>("MaxEntities", ref fMaxEntities, value); }
        }

        /// <summary>
        /// Depth in the bill of materials; RecalculateSubDetailQTYs only recalculates children of
        /// lines above level 0.
        /// </summary>
        private int fBOMLevel;
        public int BOMLevel
        {
            get { return fBOMLevel; }
            set { base.SetPropertyValue<int>("BOMLevel", ref fBOMLevel, value); }
        }

        private string fComment;
        [DevExpress.Xpo.Size(-1)]
        public string Comment
        {
            get { return fComment; }
            set { base.SetPropertyValue<string>("Comment", ref fComment, value); }
        }

        private ProductionReceiptBOM fReceiptBOM;
        [DevExpress.Xpo.Persistent("ReceiptBOMID"), DevExpress.Xpo.DisplayName("Pozycja BOM z technologii")]
        public ProductionReceiptBOM ReceiptBOM
        {
            get { return fReceiptBOM; }
            set { base.SetPropertyValue<ProductionReceiptBOM>("ReceiptBOM", ref fReceiptBOM, value); }
        }

        private ProductionReceiptOperation fReceiptOperation;
        [DevExpress.Xpo.Persistent("ReceiptOperationID"), DevExpress.Xpo.DisplayName("Pozycja marszruty z technologii")]
        public ProductionReceiptOperation ReceiptOperation
        {
            get { return fReceiptOperation; }
            set { base.SetPropertyValue<ProductionReceiptOperation>("ReceiptOperation", ref fReceiptOperation, value); }
        }

        private DateTime? fPlannedStartDate;
        public DateTime? PlannedStartDate
        {
            get { return fPlannedStartDate; }
            set { base.SetPropertyValue<DateTime?>("PlannedStartDate", ref fPlannedStartDate, value); }
        }

        private DateTime? fPlannedEndDate;
        public DateTime? PlannedEndDate
        {
            get { return fPlannedEndDate; }
            set { base.SetPropertyValue<DateTime?>("PlannedEndDate", ref fPlannedEndDate, value); }
        }

        private decimal fDuration;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal Duration
        {
            get { return fDuration; }
            set
            {
                base.SetPropertyValue<decimal>("Duration", ref fDuration, value);
            }
        }

        // Kalendarze pracy i absencji
        private ProductionCalendarTypes fCalendar;
        [DevExpress.Xpo.Persistent("CalendarID")]
        public ProductionCalendarTypes Calendar
        {
            get { return fCalendar; }
            set { base.SetPropertyValue<ProductionCalendarTypes>("Calendar", ref fCalendar, value); }
        }

        private string fAdditionalAttributeValue;
        public string AdditionalAttributeValue
        {
            get { return fAdditionalAttributeValue; }
            set { base.SetPropertyValue<string>("AdditionalAttributeValue", ref fAdditionalAttributeValue, value); }
        }

        // Część wyrobu
        private ProductionPlanDetail fMasterProduct;
        /// <summary>
        /// Plain reference to another line without an association, so no back-collection is kept on
        /// the referenced line.
        /// </summary>
        [DevExpress.Xpo.Persistent("MasterProductID")]
        public ProductionPlanDetail MasterProduct
        {
            get { return fMasterProduct; }
            set { base.SetPropertyValue<ProductionPlanDetail>("MasterProduct", ref fMasterProduct, value); }
        }

        /// <summary>
        /// Delayed property: the schedule is fetched from the database on first access instead of
        /// with the line.
        /// </summary>
        [DevExpress.Xpo.Persistent("ScheduleID"), DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionSchedule"), DevExpress.Xpo.Delayed(true)]
        public ProductionSchedule Schedule
        {
            get { return GetDelayedPropertyValue<ProductionSchedule>("Schedule"); }
            set { SetDelayedPropertyValue<ProductionSchedule>("Schedule", value); }
        }

        [DevExpress.Xpo.Association("ProductionPlanDemandReferencesProductionPlanDetail")]
        public XPCollection<ProductionPlanDemand> ProductionPlanDemands
        {
            get { return GetCollection<ProductionPlanDemand>("ProductionPlanDemands"); }
        }

        [DevExpress.Xpo.Association("ProductionOrderOperationReferencesProductionPlanDetail")]
        public XPCollection<ProductionOrderOperation> ProductionOrderOperations
        {
            get { return GetCollection<ProductionOrderOperation>("ProductionOrderOperations"); }
        }

        private bool fASAP;
        public bool ASAP
        {
            get { return fASAP; }
            set { base.SetPropertyValue<bool>("ASAP", ref fASAP, value); }
        }

        // Elementy planu produkcyjnego
        [DevExpress.Xpo.Association("ProductionPlanDetailReferencesProductionPlanDetail"), DevExpress.Xpo.Aggregated]
        public XPCollection<ProductionPlanDetail> ProductionPlanDetailCollection
        {
            get { return GetCollection<ProductionPlanDetail>("ProductionPlanDetailCollection"); }
        }

        /// <summary>
        /// Relations in which this line is the OperationLine, matched through the association name
        /// on ProductionPlanRelations.OperationLine.
        /// </summary>
        [DevExpress.Xpo.Association("ProductionPlanRelationsReferencesProductionPlanDetail"), DevExpress.Xpo.Aggregated]
        public XPCollection<ProductionPlanRelations> ProductionPlanDetailRelationsCollection
        {
            get { return GetCollection<ProductionPlanRelations>("ProductionPlanDetailRelationsCollection"); }
        }

        /// <summary>
        /// Relations in which this line is the Predecesor, matched through the second association
        /// name.
        /// </summary>
        [DevExpress.Xpo.Association("ProductionPlanRelationsReferencesProductionPlanDetail1"), DevExpress.Xpo.Aggregated]
        public XPCollection<ProductionPlanRelations> ProductionPlanDetailRelationsCollectionPredecesors
        {
            get { return GetCollection<ProductionPlanRelations>("ProductionPlanDetailRelationsCollectionPredecesors"); }
        }

        [DevExpress.Xpo.Association("ProductionMachineAllocationReferencesProductionPlanDetail"), DevExpress.Xpo.Aggregated]
        public XPCollection<ProductionMachineAllocation> ProductionMachineAllocations
        {
            get { return GetCollection<ProductionMachineAllocation>("ProductionMachineAllocations"); }
        }


        #region Obliczane w BD Forte

        /// <summary>
        /// Converted to hours from UOM by the alias. Example: PlanedTime 90 with any unit other
        /// than 'rbg' or 's' gives 1.5 hours, and 7200 with 's' gives 2.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Czas planowany w rbg")]
        [DevExpress.Xpo.PersistentAlias("Iif([UOM] = 'rbg', [PlanedTime], Iif([UOM] = 's', [PlanedTime] / 3600, [PlanedTime] / 60))")]
        public decimal PlannedTimeHRS
        {
            get { return (decimal)(EvaluateAlias("PlannedTimeHRS")); }
        }

        /// <summary>
        /// Setup time converted to hours with the same rule as PlannedTimeHRS.
        /// </summary>
        [DevExpress.Xpo.PersistentAlias("Iif([UOM] = 'rbg', [SetupTime], Iif([UOM] = 's', [SetupTime] / 3600, [SetupTime] / 60))")]
        public decimal SetupTimeHRS
        {
            get { return (decimal)(EvaluateAlias("SetupTimeHRS")); }
        }

        #endregion

        #region Obliczane w Minisce
        private DateTime? fEarliestStartDate;
        public DateTime? EarliestStartDate
        {
            get { return fEarliestStartDate; }
            set { base.SetPropertyValue<DateTime?>("EarliestStartDate", ref fEarliestStartDate, value); }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Link between two plan lines: OperationLine depends on Predecesor, with a Delay and a
    /// relation Direction; rows are removed physically on delete.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionPlanRelations : XPCustomObject
    {
        public ProductionPlanRelations(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #region --Field mappings--

        private int fID;
        [DevExpress.Xpo.Key(true)]
        public int ID
        {
            get { return fID; }
            set { base.SetPropertyValue("ID", ref fID, value); }
        }

        /// <summary>
        /// Both ends point to ProductionPlanDetail, and each end uses a distinct association so the
        /// two relation collections on the detail stay separate.
        /// </summary>
        private ProductionPlanDetail fOperationLine;
        [DevExpress.Xpo.Size(50)]
        [DevExpress.Xpo.Persistent("OperationLineID"), DevExpress.Xpo.Association("ProductionPlanRelationsReferencesProductionPlanDetail")]
        public ProductionPlanDetail OperationLine
        {
            get { return fOperationLine; }
            set { base.SetPropertyValue<ProductionPlanDetail>("OperationLine", ref fOperationLine, value); }
        }

        private ProductionPlanDetail fPredecesor;
        [DevExpress.Xpo.Size(50)]
        [DevExpress.Xpo.Persistent("PredecesorLineID"), DevExpress.Xpo.Association("ProductionPlanRelationsReferencesProductionPlanDetail1")]
        public ProductionPlanDetail Predecesor
        {
            get { return fPredecesor; }
            set { base.SetPropertyValue<ProductionPlanDetail>("Predecesor", ref fPredecesor, value); }
        }

        private decimal fDelay;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal Delay
        {
            get { return fDelay; }
            set { base.SetPropertyValue<decimal>("Delay", ref fDelay, value); }
        }

        private OperationRelationType fDirection;
        public OperationRelationType Direction
        {
            get { return fDirection; }
            set { base.SetPropertyValue<OperationRelationType>("Direction", ref fDirection, value); }
        }
        #endregion
    }
}
