/*
 * A persistent XPO record for one operation step of a production order. It links the order, the
 * operation definition, the technology (recipe) line, and the machine center and machine; the
 * schedule and plan detail links are loaded on demand. It stores planned and real times,
 * quantities, planned dates, status and price. It derives hour-based times, progress and value
 * either as alias expressions or as C# getters that read the owning order's quantities. Its one
 * side effect is in OnChanged: switching an operation to Running moves an Open order to
 * InProgress. Links to other operations live in two aggregated ProductionOrderRelations
 * collections, one for each end of a link.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using DevExpress.Xpo.DB;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion off, deleting an operation removes its row outright instead of
    /// marking it as deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderOperation : XPCustomObject
    {
        #region members

        private int fID;
        private ProductionOrder fOrder;
        private int fLP;
        private int fOperationSequence;
        private ProductionOperation fOperation;
        private ProductionReceiptOperation fReceiptOperation;
        private decimal fPlanedTime;
        private decimal fRealTime;
        private decimal fQTYRejected;
        private decimal fQTYProduced;
        private string fUoM;
        private decimal fUnitPrice;
        private bool fFixedTime;
        private ProductionMachineCenter fMachineCenter;
        private ProductionMachine fMachine;
        private OperationStatus fOperationStatus;
        private string fStatusComment;
        private string fLineComment;
        private decimal fUnitQTY;
        private decimal fSetupTime;
        private int fMaxEntities;
        private decimal fOutputQTY;
        /// <summary>
        /// Both planned dates are nullable; null means the operation has no planned start or end
        /// yet.
        /// </summary>
        private DateTime? fStartDatetime;
        private DateTime? fEndDatetime;
        private decimal fDuration;
        private bool fCompleted;
        private bool fLockedDates;
        private ProductionCalendarTypes fCalendar;
        private DateTime? fEarliestStartDate;
        private bool fASAP;
        private CooperantState fCooperantState;
        #endregion

        #region Constructors

        public ProductionOrderOperation(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// XPO runs AfterConstruction only for newly created objects, not for ones loaded from
        /// storage, so defaults for new operations belong here.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        #endregion

        /// <summary>
        /// Promotes the owning order when work on this operation starts; every setter below goes
        /// through SetPropertyValue, which calls this method only when the value actually changes.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // The IsLoading test stops objects read from the database with a Running status from
            // changing their order during load; the cast is valid because only the OperationStatus
            // setter reports this property name.
            if (!IsLoading &&
                propertyName == "OperationStatus" &&
                (OperationStatus)newValue   == OperationStatus.Running)
            {
                // Only an Open order is advanced; an order in any other status is left alone, and
                // moving the operation back out of Running does not move the order back.
                if (Order != null && Order.OrderStatus == ProductionOrderStatus.Open)
                {
                    // This goes through the order's own setter, so it changes a second persistent
                    // object that the caller's save or commit has to include.
                    Order.OrderStatus = ProductionOrderStatus.InProgress;
                }
            }
        }

        #region Properities

        /// <summary>
        /// Id operacji mozliwie IDENTITY
        /// </summary>        
        [Key(AutoGenerate = true)]
        public int ID {
            get { return fID; }
            // SetPropertyValue compares the new value with the field, assigns it, and raises the
            // change notification only when they differ.
            set { SetPropertyValue("ID", ref fID, value); }
        }

        /// <summary>
        /// Referencja do zlecenia
        /// </summary>
        [Persistent("OrderID")]
        [Association("ProductionOrderOperationReferencesProductionOrder")]
        public ProductionOrder Order {
            get { return fOrder; }
            // Because of the named association, setting this reference also keeps the paired
            // operations collection on ProductionOrder in step.
            set { SetPropertyValue("Order", ref fOrder, value); }
        }

        /// <summary>
        /// Millestones
        /// </summary>
        [Delayed(true)]
        [Persistent("ScheduleID")]
        [Association("ProductionOrderOperationReferencesProductionSchedule")]
        public ProductionSchedule Schedule {
            // Delayed loading keeps the schedule out of the main row fetch; the first read runs a
            // separate query, and the setter stores the value without fetching the old one.
            get {return GetDelayedPropertyValue<ProductionSchedule>("Schedule"); }
            set { SetDelayedPropertyValue("Schedule", value);}
        }

        /// <summary>
        /// Numer porządkowy operacji w zleceniu
        /// </summary>
        public int LP {
            // Ordinal number of the step within the order; nothing here keeps it unique or
            // gapless.
            get { return fLP; }
            set { SetPropertyValue("LP", ref fLP, value); }
        }

        /// <summary>
        /// Indeks operacji wykorzystywany na technologii do ustawienia kolejności.
        /// Przepisany na zlecenie
        /// </summary>
        [DisplayName("Indeks")]
        public int OperationSequence {
            // Stored on its own next to LP, so the technology's ordering index and the order's
            // ordinal can differ.
            get { return fOperationSequence; }
            set { SetPropertyValue("OperationSequence", ref fOperationSequence, value); }
        }


        /// <summary>
        /// Referencja do definicji operacji
        /// </summary>
        [Persistent("OperationID")]
        [Association("ProductionOrderOperationReferencesProductionOperation")]
        public ProductionOperation Operation {
            get { return fOperation; }
            set { SetPropertyValue("Operation", ref fOperation, value); }
        }

        /// <summary>
        /// Odwolanie do technologii
        /// </summary>
        [Persistent("ReceiptOperationLineID")]
        [DisplayName("Pozycja źródłowa technologii")]
        public ProductionReceiptOperation ReceiptOperation {
            get { return fReceiptOperation; }
            set { SetPropertyValue("ReceiptOperation", ref fReceiptOperation, value); }
        }

        /// <summary>
        /// Planowany czas maszynowo-roboczogodzin w minutach
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal PlanedTime {
            // The unit of this number follows UoM, as decoded by PlannedTimeHRS; it is the fixed
            // time used by NominalTime when FixedTime is set.
            get { return fPlanedTime; }
            set { SetPropertyValue("PlanedTime", ref fPlanedTime, value); }
        }


        /// <summary>
        /// Rzeczywisty czas maszynowo-roboczogodzin w minutach
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal RealTime {
            // Same unit as PlanedTime; read by ProgressTime and RealValue.
            get { return fRealTime; }
            set { SetPropertyValue("RealTime", ref fRealTime, value); }
        }
        
        /// <summary>
        /// Ilość odrzuconych towarów w operacji
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal QTYRejected {
            // Stored only; none of the derived values here subtract rejects from QTYProduced.
            get { return fQTYRejected; }
            set { SetPropertyValue("QTYRejected", ref fQTYRejected, value); }
        }
        /// <summary>
        /// Ilość wyprodukowanych towarów w operacji
        /// </summary>
        [DbType("decimal(28,5)")]
        [DisplayName("Ilość rzeczywista w operacji")]
        public decimal QTYProduced {
            get
            {
                return fQTYProduced;            
            }
            // Counted against planned output by ProgressQTY and NominalQTYRemaining.
            set { SetPropertyValue("QTYProduced", ref fQTYProduced, value); }
        }
        
        /// <summary>
        /// Jednostka miary do operacji
        /// </summary>
        [Size(20)]
        public string UoM {
            get { return fUoM; }
            // The alias expressions compare against the exact strings 'rbg' and 's'; any other
            // unit is treated as minutes.
            set { SetPropertyValue("UoM", ref fUoM, value); }
        }

        /// <summary>
        /// Cena przyjęta do operacji.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal UnitPrice {
            get { return fUnitPrice; }
            // Multiplied by time in RealValue and NominalValue, so it is a price per unit of the
            // stored time.
            set { SetPropertyValue("UnitPrice", ref fUnitPrice, value); }
        }

        /// <summary>
        /// Operacja na stałym czasie realizacji
        /// </summary>
        public bool FixedTime {
            get { return fFixedTime; }
            // When true, NominalTime uses PlanedTime as is instead of scaling the technology unit
            // time by the order quantity.
            set { SetPropertyValue("FixedTime", ref fFixedTime, value); }
        }
        /// <summary>
        /// Zasób grupy maszynowej
        /// </summary>
        [Persistent("MachineCenterID")]
        public ProductionMachineCenter MachineCenter {
            get { return fMachineCenter; }
            set { SetPropertyValue("MachineCenter", ref fMachineCenter, value); }
        }

        /// <summary>
        /// Referencja do maszyny
        /// </summary>
        [Persistent("MachineID")]
        public ProductionMachine Machine {
            get { return fMachine; }
            set { SetPropertyValue("Machine", ref fMachine, value); }
        }

        /// <summary>
        /// Status operacji
        /// </summary>
        public OperationStatus OperationStatus {
            get { return fOperationStatus; }
            // Setting this to Running triggers the order promotion in OnChanged.
            set { SetPropertyValue("OperationStatus", ref fOperationStatus, value); }
        }

        /// <summary>
        /// Komentarz do statusu
        /// </summary>
        [Size(20)]
        public string StatusComment {
            get { return fStatusComment; }
            // Size(20) limits the column to 20 characters.
            set { SetPropertyValue("StatusComment", ref fStatusComment, value); }
        }

        /// <summary>
        /// Komentarz do operacji
        /// </summary>
        [Size(-1)]
        public string LineComment {
            get { return fLineComment; }
            // Size(-1) maps to an unlimited text column.
            set { SetPropertyValue("LineComment", ref fLineComment, value); }
        }

        /// <summary>
        /// Norma operacji na jednostke wyrobu
        /// </summary>
        [DbType("decimal(28,5)")]
        [DisplayName("Norma")]
        public decimal UnitQTY {
            get { return fUnitQTY; }
            set { SetPropertyValue("UnitQTY", ref fUnitQTY, value); }
        }
        
        /// <summary>
        /// Czas przezbrojenia operacji
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal SetupTime {
            get { return fSetupTime; }
            // Added once to the time in NominalValue and RealValue, never scaled by quantity.
            set { SetPropertyValue("SetupTime", ref fSetupTime, value); }
        }

        /// <summary>
        ///  Ilosc wejcsowa operacji w trakcie realizacji
        /// </summary>
        public int MaxEntities {
            get { return fMaxEntities; }
            set { SetPropertyValue("MaxEntities", ref fMaxEntities, value); }
        }

        /// <summary>
        /// Powstająca bezpośrednio z operacji ilość towaru lub usługi.
        /// </summary>
        [DbType("decimal(28,5)")]
        [DisplayName("Nominalna ilość wyjściowa")]
        public decimal OutputQTY {
            get { return fOutputQTY; }
            // Output per unit of the order quantity; NominalQTY, ProgressQTY and
            // NominalQTYRemaining multiply it by an order quantity.
            set { SetPropertyValue("OutputQTY", ref fOutputQTY, value); }
        }

        /// <summary>
        /// Planowany termin początku operacji dokładność minut.
        /// </summary>
        public DateTime? StartDatetime {
            get { return fStartDatetime; }
            set { SetPropertyValue("StartDatetime", ref fStartDatetime, value); }
        }

        /// <summary>
        /// Planowany termin końca operacji dokładność minut.
        /// </summary>
        public DateTime? EndDatetime {
            get { return fEndDatetime; }
            set { SetPropertyValue("EndDatetime", ref fEndDatetime, value); }
        }
        
        /// <summary>
        /// Czas trwania operacji.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal Duration {
            get { return fDuration; }
            // Stored as given; not derived here from StartDatetime and EndDatetime.
            set { SetPropertyValue("Duration", ref fDuration, value); }
        }

        /// <summary>
        /// Flaga zakończenia operacji
        /// </summary>
        public bool Completed {
            get { return fCompleted; }
            set { SetPropertyValue("Completed", ref fCompleted, value); }
        }

        /// <summary>
        /// Blokada terminów dla operacji zaplanowanej.
        /// </summary>
        public bool LockedDates {
            get { return fLockedDates; }
            set { SetPropertyValue("LockedDates", ref fLockedDates, value); }
        }



        /// <summary>
        /// Ustanowy czas w rbg dla operacji.
        /// </summary>
        [PersistentAlias("Iif([UoM] = 'rbg', [PlanedTime], Iif([UoM] = 's', [PlanedTime] / 3600, [PlanedTime] / 60))")]
        [DisplayName("Czas jednostkowy w rbg")]
        public decimal PlannedTimeHRS {
            // Converts PlanedTime to hours by UoM, e.g. 90 with a minute unit gives 1.5, 5400 with
            // 's' gives 1.5, and 1.5 with 'rbg' stays 1.5; as an alias it can also be used in
            // queries.
            get { return Convert.ToDecimal(EvaluateAlias("PlannedTimeHRS")); }
        }


        /// <summary>
        /// Ustanowy czas min przygotownia typowej operacji w rbg.
        /// </summary>
        [PersistentAlias("Iif([UoM] = 'rbg', [SetupTime], Iif([UoM] = 's', [SetupTime] / 3600, [SetupTime] / 60))")]
        public decimal SetupTimeHRS {
            // Same unit conversion as PlannedTimeHRS applied to SetupTime, e.g. 30 minutes gives
            // 0.5.
            get { return Convert.ToDecimal(EvaluateAlias("SetupTimeHRS")); }
        }
        

        /// <summary>
        /// Czas wynikujacy z normownikow i ilosci na operacji.
        /// Obliczane jako czas jednostkowy pomnozony 
        /// </summary>
        /// Jezeli ilosc jest zero to zwracane jest zero
        /// Jezeli operacja jest na stalym czasie to wylicza sie jako PlanedTime
        /// W innych wypadkach jako UnitTime z technologii * ilosc zlecenia
        public decimal NominalTime
        {
            get 
            { 
                // The zero-quantity check comes first, so even a fixed-time operation yields zero
                // while the order has produced nothing; a missing technology line or order also
                // gives zero.
                if((ReceiptOperation == null) ||
                   (Order == null) ||
                   (Order.QTYProduced == decimal.Zero))
                    return decimal.Zero;


                // E.g. unit time 2 and order QTYProduced 50 give 100; with FixedTime and
                // PlanedTime 30 the result is 30 whatever the quantity.
                if (FixedTime)
                    return PlanedTime;
                else
                    return ReceiptOperation.UnitTime * Order.QTYProduced;
            }
        }

        /// <summary>
        /// Jezeli brak zlecenia to zwraca jeden zeby nie skalowal w dol
        /// </summary>
        public decimal NominalQTY
        {
            get
            {
                // Without an order it returns one; otherwise e.g. order QTYProduced 40 and
                // OutputQTY 2.5 give 100.
                if (Order == null)
                    return decimal.One;
                return Order.QTYProduced * OutputQTY;
            }
        }


        /// <summary>
        /// Procent czasu realizacji.
        /// </summary>
        [PersistentAlias("Iif([PlanedTime] = 0, ToDecimal(0), [RealTime] / [PlanedTime])")]
        public decimal ProgressTime
        {
            // A ratio, not a percentage: RealTime 45 against PlanedTime 60 gives 0.75; a zero plan
            // returns zero instead of dividing by zero.
            get { return Convert.ToDecimal(EvaluateAlias("ProgressTime")); }
        }

        /// <summary>
        /// Procent ilosc wykonania.
        /// </summary>
        [DisplayName("Ilość wyjściowa operacji")]
        public decimal ProgressQTY
        {

            get
            {
                if (Order == null)
                    return decimal.Zero;
                else
                {
                    // The planned output is the order's QTYPlanned, not the QTYProduced used by
                    // NominalQTY, and a zero product returns zero instead of dividing.
                    if (OutputQTY * Order.QTYPlanned == decimal.Zero)
                    {
                        return decimal.Zero;
                    }
                    else
                    {
                        // E.g. QTYProduced 30, OutputQTY 2 and QTYPlanned 20 give 30 / 40 = 0.75;
                        // overproduction gives values above one.
                        return QTYProduced / (OutputQTY * Order.QTYPlanned);
                    }
                }
            }
        }

        /// <summary>
        /// Planned output still to make, e.g. QTYPlanned 20 times OutputQTY 2 minus QTYProduced 30
        /// gives 10; nothing clamps it, so overproduction makes it negative.
        /// </summary>
        [DisplayName("Ilość pozostała")]
        public decimal NominalQTYRemaining
        {

            get
            {
                if (Order == null)
                    return decimal.Zero;
                else
                {
                    return Order.QTYPlanned * OutputQTY - QTYProduced;
                }
            }
        }

        /// <summary>
        /// Najwczesniejsza data rozpoczecia operacji
        /// </summary>
        public DateTime? EarliestStartDate
        {
            get { return fEarliestStartDate; }
            set { SetPropertyValue("EarliestStartDate", ref fEarliestStartDate, value); }
        }

        /// <summary>
        /// Wykonuj natychmiast w kolejnosci wynikajacej z technologii i relacji.
        /// </summary>
        public bool ASAP
        {
            get { return fASAP; }
            set { SetPropertyValue("ASAP", ref fASAP, value); }
        }

        /// <summary>
        /// As an alias it can be computed in queries, e.g. price 2 with RealTime 45 and SetupTime
        /// 15 gives 120; it shares its display name with NominalValue.
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[UnitPrice] * ([RealTime] + [SetupTime])")]
        public decimal RealValue
        {
            get { return Convert.ToDecimal(EvaluateAlias("RealValue")); }
        }

        [DisplayName("Wartość")]
        public decimal NominalValue
        {
            get
            {
                // Computed in C# because NominalTime depends on the order; e.g. price 2,
                // NominalTime 100 and SetupTime 15 give 230, and without an order or technology
                // line only the setup part remains.
                return UnitPrice * (NominalTime + SetupTime);
            }
        }

        [Association("ProductionMachineAllocationReferencesProductionOrderOperation")]
        public XPCollection<ProductionMachineAllocation> ProductionMachineAllocations
        {
            // GetCollection loads the many side of the named association on first access and keeps
            // it in step with the reference on ProductionMachineAllocation.
            get { return GetCollection<ProductionMachineAllocation>("ProductionMachineAllocations"); }
        }

        [Association("ProductionOrderJobReferencesProductionOrderOperation")]
        public XPCollection<ProductionOrderJob> ProductionOrderJobs
        {
            // Jobs recorded against this operation, loaded from the named association on first
            // access.
            get { return GetCollection<ProductionOrderJob>("ProductionOrderJobs"); }
        }

        [Association("ProductionOrderPlannedJobReferencesProductionOrderOperation")]
        public XPCollection<ProductionOrderPlannedJob> ProductionOrderPlannedJobs
        {
            // Planned jobs, kept apart from the recorded jobs in ProductionOrderJobs.
            get { return GetCollection<ProductionOrderPlannedJob>("ProductionOrderPlannedJobs"); }
        }

        /// <summary>
        /// Odwolanie do PlanDetail
        /// </summary>
        [Delayed(true)]
        [Persistent("PlanDetailID")]
        [Association("ProductionOrderOperationReferencesProductionPlanDetail")]
        [DisplayName("Operacja źródłowa planu")]
        public ProductionPlanDetail PlanDetail {
            // Loaded on demand like Schedule; the setter stores the reference without fetching the
            // old one.
            get {return GetDelayedPropertyValue<ProductionPlanDetail>("PlanDetail"); }
            set { SetDelayedPropertyValue("PlanDetail", value);}
        }

        [Persistent("CalendarID")]
        public ProductionCalendarTypes Calendar {
            get { return fCalendar; }
            // Stored in the CalendarID column.
            set { SetPropertyValue("Calendar", ref fCalendar, value); }
        }


        [Association("ProductionOrderOperationAttachmentsReferencesProductionOrderOperation")]
        public XPCollection<ProductionOrderOperationAttachments> ProductionOrderOperationAttachmentsCollection
        {
            get { return GetCollection<ProductionOrderOperationAttachments>("ProductionOrderOperationAttachmentsCollection"); }
        }

        [Association("ProductionOrderBOMReferencesProductionOrderOperation")]
        public IList<ProductionOrderBOM> ProductionOrderBOMs
        {
            get
            {
                // GetList hands the association back as an IList instead of an XPCollection.
                return GetList<ProductionOrderBOM>("ProductionOrderBOMs");
            }
        }

        /// <summary>
        /// Lista predecesorów
        /// </summary>
        [Association("ProductionOrderRelationsReferencesProductionOrderOperation")]
        [Aggregated]
        public XPCollection<ProductionOrderRelations> ProductionOrderRelationsPredecesorCollection {
            // Relations in which this operation is the predecessor, paired with
            // ProductionOrderRelations.Predecesor; Aggregated makes deleting this operation delete
            // them too.
            get { return GetCollection<ProductionOrderRelations>("ProductionOrderRelationsPredecesorCollection");}
        }

        [Association("ProductionOrderRelationsReferencesProductionOrderOperation1")]
        [Aggregated]
        public XPCollection<ProductionOrderRelations> ProductionOrderRelationsOperationsCollection
        {
            // Relations in which this operation is the following step, paired with OperationLine;
            // also aggregated, so deleting either end of a link removes the link.
            get { return GetCollection<ProductionOrderRelations>("ProductionOrderRelationsOperationsCollection"); }
        }

        /// <summary>
        /// Status wykonania operacji kooperanta.
        /// </summary>
        [DisplayName("Kooperant status")]
        public CooperantState CooperantState {
            get { return fCooperantState; }
            set { SetPropertyValue("CooperantState", ref fCooperantState, value); }
        }


        #endregion

    }
}
