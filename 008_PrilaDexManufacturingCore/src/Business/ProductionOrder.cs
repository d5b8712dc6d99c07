/*
 * Defines the persistent production order: its fields, its computed totals, and the actions that
 * move it from open to finished, closed or cancelled. Saving runs GenerateNumber and then
 * Validate. For a new order with reservation enabled, saving also splits the planned quantity into
 * delivery reservations through CreateDocumentRelation, and it can refresh operations from jobs
 * through UpdateOperations. FinishOrder, CloseOrder and CancelOrder clear ValidationMessage and
 * return false, usually with a message, when a rule fails; otherwise they change the status and
 * commit the session, which they cast to UnitOfWork. Static events let outside code veto
 * validation or closing, or replace the closing value calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Data;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using static PrilaDex.Manufacturing.Core.Services.CustomEvents;
using PrilaDex.Manufacturing.Core.Helpers;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Views;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Defs;
using DisplayNameAttribute = DevExpress.Xpo.DisplayNameAttribute;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public partial class ProductionOrder : XPCustomObject
    {
	    private Int32 fID;
	    private Int32 fOrderSource;
	    private ProductionOrderType fOrderType;
	    private PlanningPriority fPriority;
	    private String fPrefix;
	    /// <summary>
	    /// A value above zero means a number was already assigned, and GenerateNumber then returns
	    /// without changing Prefix, Sufix or DocNumber.
	    /// </summary>
	    private Int32 fNumber;
	    private String fSufix;
	    private String fDocNumber;
	    private ProductionOrderStatus fOrderStatus;
        /// <summary>
        /// When null, the order is top level: CancelOrder clears demands on its own plan detail,
        /// and OnSaving takes the reservation type from the receipt group. Otherwise the master
        /// product's demands are cleared and the type is 1 or 2.
        /// </summary>
        private ProductionOrderBOM fParentOrderLine;
        /// <summary>
        /// OnSaving reads the lot size from here when serial numbers are off. CloseOrder reads the
        /// unit price and the summaries from here, so both expect it to be set.
        /// </summary>
        private ProductionReceipt fReceipt;
        private ProductionInventoryItem fItem;
	    private Decimal fQTYAll;
	    private Decimal fQTYPlanned;
	    private Decimal fQTYRejected;
	    private Decimal fLotSize;
        private String fItemUoM;
        private ProductionSites fDestSite;
	    private MaterialFlushMethod fMaterialFlushMethod;
	    /// <summary>
	    /// Selects the branch of the switch in CloseOrder that fills CalcStockValue and
	    /// CalcNonStockValue.
	    /// </summary>
	    private PriceCalculateType fPriceCalculateType;
	    private String fComments;
	    private String fGLDocNR;
	    private Decimal fCalcStockValue;
	    private Decimal fCalcNonStockValue;
	    private Int32 fOrderGroupSequence;
	    private DateTime fPeriod;
	    private String fClosedBy;
	    private String fCreatedBy;
	    private String fCancelledBy;
	    private DateTime fCreateDate;
	    private DateTime fCloseDate;
	    private DateTime fCancelledDate;
	    private DateTime? fDueDate;
	    private DateTime? fDateStart;
	    private DateTime? fDateStop;
	    private DateTime fAdditionalDate;
	    private DateTime fAdditionalDate2;
        private String fAdditionalString1;
        private String fAdditionalString2;
        private Decimal fAdditionalNum1;
        private Decimal fAdditionalNum2;
        private Boolean fAdditionalBool1;
        private Boolean fAdditionalBool2;
        private String fAdditionalCmbValue1;
        private String fAdditionalCmbValue2;
        private ProductionPlanDetail fPlanDetail;
	    private Decimal fQTYToGet;
	    private Decimal fQTYToPut;
	    private Decimal fQTYToReturn;
	    private Boolean? fEnableLotNumbers;
	    /// <summary>
	    /// Nullable; OnSaving and CreateDocumentRelation treat null as false.
	    /// </summary>
	    private Boolean? fEnableSerialNumbers;
	    /// <summary>
	    /// When not empty, reservation names come from IntegrationService.GetSequenceNumber. The
	    /// stored last delivery number is advanced only if the pattern contains "#n" in any letter
	    /// case.
	    /// </summary>
	    private String fSequencePattern;
        private Boolean fTraceability;
        private Boolean fReservationOfOrderDeliveryNumber;
        private Int32 fType;
        private Int32 fCatalog;
        private Int32 fMarker;

        /// <summary>
        /// Static, so one handler applies to every order. In CloseOrder, setting Handled skips the
        /// built-in value calculation, and setting MakeCorrection still requests a closing
        /// correction.
        /// </summary>
        public static event OnInsteadOrderCalculateEventHandler OnInsteadOrderCalculate;

        /// <summary>
        /// Raised by CloseOrder before any status check. Setting Cancel stops closing and leaves
        /// ValidationMessage empty.
        /// </summary>
        public static event OnBeforeOrderCloseEventHandler OnBeforeOrderClose;

        /// <summary>
        /// Raised at the start of Validate, after ValidationMessage is cleared, so a handler can
        /// set the message. Setting Cancel makes OnSaving throw ValidationError with that text.
        /// </summary>
        public static event OnCustomDocValidateEventHandler OnCustomDocValidate;

        public static event OnBeforeGeneratingCorrectionDocumentOnClosingOrderDelegate OnBeforeGeneratingCorrectionDocumentOnClosingOrder;
        
        /// <summary>
        /// Not persisted. The action methods and Validate fill it, so callers read it after a false
        /// result.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";
        
        public ProductionOrder(Session session) : base(session) { }

        [DisplayName("Ilość wyprodukowana")]
        public decimal QTYProduced
        {
            get
            {
                // Each read runs a query against the view, so FinishOrder and CloseOrder make one
                // round trip per use. ISNULL turns an order with no rows into 0.
                var result = Session.ExecuteScalar(string.Format(@"SELECT isnull(SUM(QTYProduced),0) AS QTYProduced
                                                                FROM MF.vOrderQTYProduced
                                                                WHERE OrderId = {0} ", this.ID));
                // A null result or text that does not parse as decimal both count as nothing
                // produced.
                if (result == null)
                    return 0;

                decimal qty;
                if (decimal.TryParse(result.ToString(), out qty))
                    return qty;
                else
                    return 0;
            }
        }

        [DisplayName("Suma wartości materiałów")]
        public decimal MaterialsValue
        {
            get
            {
                // An empty BOM collection returns 0 without evaluating the sum criteria.
                if (this.ProductionOrderBOMs.Count > 0)
                {
                    return Convert.ToDecimal(this.Evaluate("ProductionOrderBOMs[].Sum(IssuedMaterialsValue)"));
                }
                return 0;
            }
        }

        [DisplayName("Suma kosztów")]
        public decimal CostsValue
        {
            get
            {
                if (this.ProductionOrderCosts.Count > 0)
                {
                    // The same system parameter decides between real and nominal values in
                    // OperationsValue, so both totals always use the same basis.
                    if ((bool)Globals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NONSTOCALCTYPEREAL))
                    {
                        return Convert.ToDecimal(this.Evaluate("ProductionOrderCosts[].Sum(RealValue)"));
                    }
                    else
                    {
                        return Convert.ToDecimal(this.Evaluate("ProductionOrderCosts[].Sum(NominalValue)"));
                    }
                }
                return 0;
            }
        }

        [DisplayName("Suma operacji")]
        public decimal OperationsValue
        {
            get
            {
                if (this.ProductionOrderOperations.Count > 0)
                {
                    if ((bool)Globals.GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_NONSTOCALCTYPEREAL))
                    {
                        return Convert.ToDecimal(this.Evaluate("ProductionOrderOperations[].Sum(RealValue)"));
                    }
                    else
                    {
                        return Convert.ToDecimal(this.Evaluate("ProductionOrderOperations[].Sum(NominalValue)"));
                    }
                }
                return 0;
            }
        }

        protected override void OnSaving()
        {
            // Numbering and validation are skipped for deleted objects, so a delete is never
            // blocked by a validation failure.
            if (!IsDeleted)
            {
                // Runs before validation and before reservations, because CreateDocumentRelation
                // builds delivery names from DocNumber.
                GenerateNumber();

                if (!Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }

            // reserve numbers
            if (base.Session.IsNewObject(this) && (this.ReservationOfOrderDeliveryNumber))
            {
                // Reservation runs only on the first save of an order with
                // ReservationOfOrderDeliveryNumber set. Later saves create no further
                // reservations.
                int deliveryReservationType = 0; // ALL, by default

                if (this.ParentOrderLine == null)
                {
                    // With no receipt, the type falls back to ReceiptGroup.AllGroups, cast to its
                    // integer value.
                    deliveryReservationType = (int)(this.Receipt?.ReceiptGroup ?? ReceiptGroup.AllGroups);
                }
                else
                {
                    deliveryReservationType = this.ParentOrderLine?.Order != null ? 1 : 2;   // if parent is order so then only order line is proper, it's job is for ...
                }

                // get last number for item
                int LastDeliveryNumber = GetLastDeliveryNumber(Item.ItemCode, deliveryReservationType); // ID of ReceiptGroup, by default 0 – all deliveries

                // Each serial-numbered reservation carries a quantity of one.
                decimal _plannedQuantity = decimal.One;

                // calculate count and QTY for ProductionDeliveryReservation itself
                // currently also create ProductionDeliveryBom for them
                if ((this.EnableSerialNumbers ?? false))
                {
                    // The int counter is compared with a decimal, so a fractional plan rounds up.
                    // For example, QTYPlanned 2.5 runs for i = 0, 1 and 2, which gives three
                    // reservations of 1.
                    for (int i = 0; i < this.QTYPlanned; i++)
                    {
                        LastDeliveryNumber++;
                        this.CreateDocumentRelation(LastDeliveryNumber, _plannedQuantity);
                    }
                }
                else
                {
                    // A receipt lot size of zero or less counts as 1, which keeps the division
                    // below from failing.
                    decimal lotSize = this.Receipt.LotSize <= 0 ? 1 : this.Receipt.LotSize;

                    // Example: QTYPlanned 10 and lot size 3 give loopCount 3, so three
                    // reservations of 3 are made. Then 10 % 3 = 1 leaves a fourth reservation of
                    // 1, numbered last + 4.
                    int loopCount = (int)(this.QTYPlanned / lotSize);

                    for (int i = 0; i < loopCount; i++)
                    {
                        LastDeliveryNumber++;
                        this.CreateDocumentRelation(LastDeliveryNumber, lotSize);
                    }

                    // rest of division
                    if ((this.QTYPlanned % lotSize) > 0)
                    {
                        LastDeliveryNumber++;
                        this.CreateDocumentRelation(LastDeliveryNumber, this.QTYPlanned % lotSize);
                    }
                }

                // set sequence number
                if (this.SequencePattern != null && this.SequencePattern.ToLower().Contains("#n"))
                {
                    // Without "#n" in the pattern, the counter is not stored, so the next order
                    // for the same item and type starts again from the same last number.
                    SetLastDeliveryNumber(LastDeliveryNumber, Item.ItemCode, deliveryReservationType);
                }
            }

            // Copies job totals into operations on every save when this system parameter is on.
            // This happens before base.OnSaving, so the changed operations are saved in the same
            // pass.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersFillOperationsFromLabour))
            {
                this.UpdateOperations();
            }

            base.OnSaving();
        }

        protected override void OnSaved()
        {
            base.OnSaved();

            // Publishes only after the base save completes, so subscribers see the order as saved.
            EventAgregator
                .GetEvent<ObjectSavedEvent<ProductionOrder>>()
                .Publish(new ObjectSavedEvent<ProductionOrder>() { SavedObject = this });
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Runs only when a new object is constructed, not when one is loaded. It stamps the
            // creation time, the period and the current user's code.
            CreateDate = DateTime.Now;
            Period = DateTime.Now;
            CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        }

        public bool CancelOrder()
        {
            ProductionOrder po = this;

            ValidationMessage = "";

            // Collects the linked documents flagged IsProductionTrash for this order.
            List<HM_MG> HM_MGs = Session.Query<HM_MG>().Where(x => x.ProductionOrderID == ID && x.IsProductionTrash == true).ToList();
            // The absolute value is taken of the net sum, so lines that cancel out do not block.
            // For example, +5 and -5 sum to 0 and allow cancelling.
            double ilosc = Math.Abs(HM_MGs.SelectMany(x => x.HM_MZs).ToList().Sum(x => x.ilosc));

            if (ilosc > 0)
            {
                ValidationMessage = "Nie można anuluować zlecenia, do zlecenia powstały dokumenty magazynowe!";
                return false;
            }
            else if (this.OrderStatus == ProductionOrderStatus.Closed)
            {
                ValidationMessage = "Nie można anulować zamkniętego zlecenia!";
                return false;
            }
            else if (QTYProduced > 0)
            {
                ValidationMessage = "Nie można anulować zlecenia dla którego przyjęto produkty!";
                return false;
            }
            else
            {
                // A single BOM line with any issued quantity blocks cancelling.
                foreach (ProductionOrderBOM ordBom in ProductionOrderBOMs)
                {
                    if (ordBom.QTYIssued > 0)
                    {
                        ValidationMessage = "Nie można anulować zlecenia do którego wydano materiały!";
                        return false;
                    }
                }

                // Every operation is marked Done even though the order is being cancelled, not
                // finished.
                foreach (ProductionOrderOperation ordOper in ProductionOrderOperations)
                {
                    ordOper.OperationStatus = OperationStatus.Done;
                }

                // A top-level order frees demands on its own plan detail. A child order frees the
                // demands of the plan detail's master product. In both cases the link to the sales
                // order line and number is removed.
                if (po.ParentOrderLine == null)
                {
                    if (po.PlanDetail != null)
                    {
                        foreach (ProductionPlanDemand demand in po.PlanDetail.ProductionPlanDemands)
                        {
                            demand.SalesOrderLine = null;
                            demand.SalesOrderNumber = null;
                        }
                    }
                }
                else
                {
                    if (po.PlanDetail != null && po.PlanDetail.MasterProduct != null)
                    {
                        foreach (ProductionPlanDemand demand in po.PlanDetail.MasterProduct.ProductionPlanDemands)
                        {
                            demand.SalesOrderLine = null;
                            demand.SalesOrderNumber = null;
                        }
                    }
                }

                // The status, the canceller, the time and the operation and demand changes are all
                // committed together in one CommitChanges.
                OrderStatus = ProductionOrderStatus.Cancelled;
                CancelledBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
                CancelledDate = DateTime.Now;
                ((UnitOfWork)Session).CommitChanges();

                return true;
            }
        }

        public bool FinishOrder()
        {
            ValidationMessage = "";

            // When the parameter is on and the check returns text, the user chooses: Yes aborts
            // finishing with ValidationMessage left empty, and No continues.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersCheckIncomDocExists))
            {
                string tmpInMsg = Inventory.CheckIncomDocExists(ID);

                if (!string.IsNullOrEmpty(tmpInMsg))
                {
                    if (XtraMessageBox.Show("Uwaga:\n" + (string)tmpInMsg + "Czy przerwać zakończenie zlecenia ?", "Informacja", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        return false;
                }
            }

            // Pending documents in the buffer block finishing before any status check runs.
            if (Inventory.CheckBuforkDocExists(ID))
            {
                ValidationMessage = "Nie wystawione dokumenty magazynowe w buforze!";
                return false;
            }

            // Open, Closed and Cancelled are rejected, so only the remaining statuses can be
            // finished.
            if (this.OrderStatus == ProductionOrderStatus.Open)
            {
                ValidationMessage = "Nie można zakończyć nierozpoczętego zlecenia!";
                return false;
            }
            else if (this.OrderStatus == ProductionOrderStatus.Closed)
            {
                ValidationMessage = "Nie można zakończyć zamkniętego zlecenia!";
                return false;
            }
            else if (this.OrderStatus == ProductionOrderStatus.Cancelled)
            {
                ValidationMessage = "Nie można zakończyć anulowanego zlecenia!";
                return false;
            }
            else
            {
                // Counts started jobs of this order whose planned job has OperationStatus 20.
                if ((int)this.Session.ExecuteScalar(string.Format(@"SELECT COUNT(*) FROM [MF].[ProductionOrderStartedJob] sj 
                 left join mf.ProductionOrderPlannedJob pj on pj.ID = sj.PlannedJobID 
                 left join mf.ProductionOrderOperation oo on oo.ID = pj.OperationID  
                 left join mf.ProductionOperation o on o.ID = oo.OperationID 
                 where pj.OperationStatus = 20 and
                 oo.OrderID={0}", this.ID)) > 0)
                {
                    // With the parameter on, open job cards are a hard stop. With it off, the user
                    // may confirm to go on, and answering No returns false without a message.
                    if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersCheckFinishedStartedJob))
                    {
                        ValidationMessage = "Istnieją otwarte karty pracy do zlecenia.";
                        return false;
                    }
                    else
                    {
                        if (XtraMessageBox.Show("Istnieją otwarte karty pracy do zlecenia. Czy na pewno chcesz kontynuować ?",
                            "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return false;
                    }
                }

                // The status and the Done operations are committed before the mail step. A mail
                // failure therefore cannot undo finishing.
                OrderStatus = ProductionOrderStatus.Finished;
                foreach (ProductionOrderOperation ordOper in ProductionOrderOperations)
                {
                    ordOper.OperationStatus = OperationStatus.Done;
                }
                ((UnitOfWork)Session).CommitChanges();

                // The recipients come from a semicolon-separated parameter. Any exception from
                // building or sending the mail is swallowed, and the method still returns true.
                try
                {
                    if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersSendMailAfterOrderClose))
                    {
                        string[] entry = Globals.GetSystemParameters(Module.Defs.ParametersCloseOrderMailSentTo).ToString().Split(';');
                        string body = null;
                        body = string.Format("Produkt:{0} {1}{2}", ItemCode, ItemName, Environment.NewLine);
                        body = string.Format("{0}Ilość wyprodukowana: {1}{2}", body, QTYProduced, Environment.NewLine);
                        body += Comments;
                        smtp.SendEmail("Zrealizowano zlecenie nr:" + DocNumber, body, entry);
                    }
                }
                catch
                {}

                return true;
            }
        }

        public bool CloseOrder()
        {
            // The script hook can stop closing before ValidationMessage is cleared. A null Script
            // does not stop it, because null compared with false is false.
            if (this.Script?.BeforeClosedOrder(this) == false)
                return false;

            ValidationMessage = "";

            if (ProductionOrder.OnBeforeOrderClose != null)
            {
                var arg = new CancelEventArgs();
                ProductionOrder.OnBeforeOrderClose(this, arg);

                if (arg.Cancel)
                {
                    return false;
                }
            }

            bool orderCalculateInterrupted = false;
            bool makeCorrection = false;

            // The checks are ordered: buffered documents first, then the status must be Finished,
            // then QTYProduced must be nonzero.
            if (Inventory.CheckBuforkDocExists(ID))
            {
                ValidationMessage = "Nie wystawione dokumenty magazynowe w buforze!";
                return false;
            }
            else if (this.OrderStatus != ProductionOrderStatus.Finished)
            {
                ValidationMessage = "Można zamknąć tylko zlecenia zakończone!";
                return false;
            }
            else if (this.QTYProduced == 0)
            {
                ValidationMessage = "Nic nie wyprodukowano!";
                return false;
            }
            else
            {
                // With automatic flushing, every BOM line must have had some material issued. One
                // line with QTYIssued 0 blocks closing.
                if (this.MaterialFlushMethod == MaterialFlushMethod.Auto)
                {
                    var ordBoms = from bom in this.ProductionOrderBOMs
                                  where bom.QTYIssued == 0
                                  select bom;

                    if (ordBoms.Count() > 0)
                    {
                        ValidationMessage = "Brak wydań do zlecenia!";
                        return false;
                    }
                }

                // A subscriber may replace the switch below. If it sets MakeCorrection but not
                // Handled, the switch still runs.
                if (ProductionOrder.OnInsteadOrderCalculate != null)
                {
                    var arg = new OrderCalculateEventArgs(false, false);
                    ProductionOrder.OnInsteadOrderCalculate(this, arg);
                    if (arg.Handled) orderCalculateInterrupted = true;
                    if (arg.MakeCorrection) makeCorrection = true;
                }

                if (!orderCalculateInterrupted)
                {
                    switch (this.PriceCalculateType)
                    {
                        // Const takes the receipt unit price as the stock value, leaves
                        // CalcNonStockValue unchanged and makes no correction document.
                        case PriceCalculateType.Const:

                            CalcStockValue = this.Receipt.UnitPrice;

                            break;

                        case PriceCalculateType.FromReceiptItems:

                            // Setting QTYToMake to the produced quantity before reading
                            // SummaryStock and the cost summaries lets the receipt totals be based
                            // on what was actually made.
                            this.Receipt.QTYToMake = QTYProduced;
                            CalcStockValue = this.Receipt.SummaryStock;
                            CalcNonStockValue = this.Receipt.SummaryCostsFlex + this.Receipt.SummaryCostsConst + this.Receipt.SummaryOperation;
                            if (!(bool)Globals.GetSystemParameters(Module.Defs.ParametersDisableValueCorrections))
                            {
                                GenerateClosingCorrection();
                            }
                            break;

                        case PriceCalculateType.FromStockDoc:

                            // The inventory documents are reloaded so that MaterialsValue sums the
                            // current issued values, not values cached in the session.
                            ProductionInventoryDocs.Reload();
                            CalcStockValue = this.MaterialsValue;
                            CalcNonStockValue = 0;
                            if (!(bool)Globals.GetSystemParameters(Module.Defs.ParametersDisableValueCorrections))
                            {
                                GenerateClosingCorrection();
                            }
                            break;

                        case PriceCalculateType.FromStockDocAndOther:

                            ProductionInventoryDocs.Reload();
                            CalcStockValue = this.MaterialsValue;
                            CalcNonStockValue = this.CostsValue + this.OperationsValue;
                            if (!(bool)Globals.GetSystemParameters(Module.Defs.ParametersDisableValueCorrections))
                            {
                                GenerateClosingCorrection();
                            }
                            break;
                    }
                }
                else if (makeCorrection)
                {
                    // Reached only when the event handled the calculation and asked for a
                    // correction. This path ignores the DisableValueCorrections parameter.
                    GenerateClosingCorrection();
                }

                // The closed status, date and user are committed before AfterClosedOrder runs. A
                // false result from the script therefore returns false with the order already
                // closed.
                OrderStatus = ProductionOrderStatus.Closed;
                CloseDate = DateTime.Now;
                ClosedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
                ((UnitOfWork)Session).CommitChanges();

                if (this.Script?.AfterClosedOrder(this) == false)
                    return false;
                else
                    return true;
            }
        }

        public void CreateDocumentRelation(int result, decimal plannedQuantity)
        {
            string deliveryName;

            // Example without a pattern: DocNumber "P000042/07" and result 3 give the name
            // "P000042/07/3". A pattern also needs DestSite, because its SiteCode is passed along.
            if (!string.IsNullOrEmpty(this.SequencePattern))
            {
                deliveryName = IntegrationService.GetSequenceNumber(this.SequencePattern, result, this.DocNumber, this.DestSite.SiteCode);
            }
            else
            {
                deliveryName = string.Format("{0}/{1}", this.DocNumber, result);
            }

            // The reservation is created in the same session as the order, so it is saved with the
            // order.
            ProductionDeliveryReservation deliveryReservation = new ProductionDeliveryReservation(base.Session)
                                                             {
                                                                 DeliveryName = deliveryName,
                                                                 Order = this,
                                                                 PlannedIncomeQuantity = plannedQuantity,
                                                                 IsNumberSeries = (this.EnableSerialNumbers ?? false),
                                                             };

            // One delivery BOM is made for each order BOM line, and each one copies that line's
            // QTYRequiredToGet. With no BOM lines, the reservation has no delivery BOMs.
            foreach (ProductionOrderBOM jobBOM in ProductionOrderBOMs)
            {
                var deliveryBom = new ProductionDeliveryBom(base.Session)
                                  {
                                      OrderBom = jobBOM,
                                      DeliveryReservation = deliveryReservation,
                                      RequiredQuantityToGet = jobBOM.QTYRequiredToGet
                                  };

                deliveryReservation.ProductionDeliveryBoms.Add(deliveryBom);
            }
        }

        public void UpdateOperations()
		{
            decimal realWork = default;
            // Jobs with no operation, and deleted jobs, are left out. The rest are summed per
            // operation. Completed is the Max of a bool, so it is true if any job of that
            // operation is completed.
            var aggregatedJobs =
                this.ProductionOrderJobs
                .Where(job => job.Operation != null && !job.IsDeleted)
                .GroupBy(job => new { job.Operation })
                .Select(g =>
                    new
                    {
                        Operation = g.Key.Operation,
                        Workhours = g.Sum(x => x.Workhours),
                        QTYMaked = g.Sum(x => x.QTYMaked),
                        QTYRotten = g.Sum(x => x.QTYRotten),
                        Completed = g.Max(x => x.OperationCompleted)
                    })
                    .OrderBy(x => x.Operation)
                    .ToList();

            if (aggregatedJobs.Count > 0)
			{
				for (int i = 0; i < aggregatedJobs.Count; i++)
				{
					// Sum over nullable decimals skips nulls and yields 0 for an empty set, so
					// .Value reads a number.
					aggregatedJobs[i].Operation.QTYProduced = aggregatedJobs[i].QTYMaked.Value;
					aggregatedJobs[i].Operation.QTYRejected = aggregatedJobs[i].QTYRotten.Value;
					// An operation still Steady moves to Running once any job exists for it.
					if (aggregatedJobs[i].Operation.OperationStatus == OperationStatus.Steady)
						aggregatedJobs[i].Operation.OperationStatus = OperationStatus.Running;
					// Once the order is Finished, Completed is no longer overwritten from jobs,
					// and every grouped operation is forced to Done.
					if (this.OrderStatus != ProductionOrderStatus.Finished)
						aggregatedJobs[i].Operation.Completed = aggregatedJobs[i].Completed;
					if (aggregatedJobs[i].Completed || this.OrderStatus == ProductionOrderStatus.Finished)
						aggregatedJobs[i].Operation.OperationStatus = OperationStatus.Done;
					realWork = aggregatedJobs[i].Workhours;
					// Workhours are converted to the operation's unit. For example, 1.5 becomes
					// 5400 for "s" and 90 for "min". "rgb" and any other unit keep the value
					// unchanged.
					switch (aggregatedJobs[i].Operation.UoM)
					{
						case "rgb":
							break;
						case "s":
							realWork = realWork * 3600;
							break;
						case "min":
							realWork = realWork * 60;
							break;
						default:
							break;
					}
					aggregatedJobs[i].Operation.RealTime = realWork;
				}
			}

            // Operations with no remaining job have their real time and their produced and
            // rejected quantities reset to zero, so deleted jobs do not leave stale totals.
            List<ProductionOrderOperation> operationsNotInJobs = this.ProductionOrderOperations
                .Where(operations => !aggregatedJobs.Any(p => p.Operation == operations))
                .ToList();

            if (operationsNotInJobs.Count > 0)
			{
				for (int i = 0; i < operationsNotInJobs.Count; i++)
				{
					operationsNotInJobs[i].RealTime = 0;
					operationsNotInJobs[i].QTYProduced = 0;
					operationsNotInJobs[i].QTYRejected = 0;
				}
			}
		}

        public ProductionOrderTrash AddTrash(ProductionInventoryItem item)
        {
            // LP is one more than the current count. For example, with two trash lines the new one
            // gets 3. The price and unit of measure are copied from the item at the moment it is
            // added.
            var trash = new ProductionOrderTrash(Session)
            {
                Item = item,
                ItemUoM = item.UoM,
                UnitPrice = item.Price,
                LP = ProductionOrderTrashes.Count + 1
            };

            ProductionOrderTrashes.Add(trash);

            return trash;
        }

        public bool Validate()
		{
            ValidationMessage = "";

            if (ProductionOrder.OnCustomDocValidate != null)
            {
                var arg = new CancelEventArgs();
                ProductionOrder.OnCustomDocValidate(this, arg);

                if (arg.Cancel)
                {
                    return false;
                }
            }

			// create Linq query to get duplicates
			if (ProductionOrderBOMs.Count > 0)
			{
				// Groups BOM lines by Item.ItemCode, so every line is expected to have an Item.
				// Any code that appears more than once fails validation.
				var dupBOM =
				from c in this.ProductionOrderBOMs
				group c by new
				{
					c.Item.ItemCode
				} into g
				where g.Count() > 1
				select new
				{
					g.Key.ItemCode,
					BOMCount = g.Count()
				};
				if (dupBOM.ToList().Count > 0)
				{
					// Each duplicate is written as the anonymous object's text, for example "{
					// ItemCode = A1, BOMCount = 2 }", one per line.
					ValidationMessage = string.Format("Powielone kody pozycji BOM:{0}{1}", Environment.NewLine, string.Join(Environment.NewLine, dupBOM));
					return false;
				}
			}

            return true;
        }
		
        public bool RealValuesEmpty()
        {
            return false;
        }

        public void GenerateNumber()
        {
            try
            {
                if (Number > 0)
                {
                    return;
                }

                if (OrderType != null)
                {
                    // Example: with SufixMonth on, SufixYear off, an empty type suffix and month
                    // 7, Sufix becomes "/07". With a type suffix "-", it becomes "-07".
                    if (OrderType.SufixYear || OrderType.SufixMonth)
                    {
                        if (OrderType.SufixMonth)
                        {
                            Sufix = ((string.IsNullOrEmpty(OrderType.Sufix)) ? "/" : OrderType.Sufix) + DateTime.Now.Month.ToString("d2");
                        }

                        // The year part is appended to whatever Sufix holds at that point, using
                        // the same separator rule.
                        if (OrderType.SufixYear)
                        {
                            Sufix = Sufix + ((string.IsNullOrEmpty(OrderType.Sufix)) ? "/" : OrderType.Sufix) + DateTime.Today.Year.ToString();
                        }
                    }
                    else
                    {
                        Sufix = OrderType.Sufix;
                    }
                    Prefix = OrderType.Prefix;
                    // The generator key joins the table name, the type code, the prefix and the
                    // suffix. A different month suffix therefore produces a different key.
                    Number = IDGeneratorClass.GenerateID(ClassInfo.IdClass.TableName + OrderType.Code + Prefix + Sufix);
                    StringBuilder sBuilder = new StringBuilder();
                    sBuilder.Append(Prefix);
                    // The format pads to at least six digits. For example, 42 becomes "000042",
                    // and "P" + "000042" + "/07" gives "P000042/07".
                    sBuilder.Append(Number.ToString("00000#"));
                    sBuilder.Append(Sufix);

                    DocNumber = sBuilder.ToString();
                }
                else
                {
                    throw new Exception(string.Format("Brak typu dokumentu!{0}Nie zostanie nadany numer!", Environment.NewLine));
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing order type, discards all pending changes in the
                // session before the wrapped exception is thrown. OnSaving then stops at this
                // point.
                Session.DropChanges();
                throw new Exception(string.Format("Problem z generowaniem numeru zlecenia. Szczegóły:{0}{1}", Environment.NewLine, e.Message));
            }
        }

        public ProductionOrderBOM AddMaterial(ProductionInventoryItem item)
        {
            // Same numbering rule as AddTrash. LP continues from the current BOM count, and the
            // price and unit of measure are copied from the item.
            var bom = new ProductionOrderBOM(Session)
            {
                Item = item,
                ItemUoM = item.UoM,
                UnitPrice = item.Price,
                LP = ProductionOrderBOMs.Count + 1
            };

            ProductionOrderBOMs.Add(bom);

            return bom;
        }
    }
}
