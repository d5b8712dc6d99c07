/*
 * Persistent production schedule holding a date range, a description and a last-modified date,
 * plus the plans, plan details, order operations and machine allocations tied to it through
 * associations. Plans and machine allocations are aggregated, so XPO deletes them with the
 * schedule; plan details and operations are only linked. A separate property without an
 * association queries every unfinished order operation in the session. Script holds a simulation
 * object assigned by callers, and the schedule itself is deleted physically.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Subjects;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionSchedule : XPCustomObject
    {
        private int fID;
        private DateTime? fStartDate;
        private DateTime? fEndDate;
        private string fDescription;
        private DateTime? fModifiedDate;

        public ProductionSchedule(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }


        /// <summary>
        /// Symulacja
        /// </summary>
        public IScheduleScript Script { get; set; }

        /// <summary>
        /// Identyfikator wewnętrzny
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        /// <summary>
        /// Data rozpoczęcia realizacji zlecenia
        /// </summary>
        public DateTime? StartDate
        {
            get { return fStartDate; }
            set { SetPropertyValue(nameof(StartDate), ref fStartDate, value); }
        }

        /// <summary>
        /// data zakończenia realizacji zlecenia
        /// </summary>
        public DateTime? EndDate
        {
            get { return fEndDate; }
            set { SetPropertyValue(nameof(EndDate), ref fEndDate, value); }
        }

        /// <summary>
        /// Opis
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue(nameof(Description), ref fDescription, value); }
        }

        /// <summary>
        /// Data ostatniej modyfikacji
        /// </summary>
        public DateTime? ModifiedDate
        {
            get { return fModifiedDate; }
            set { SetPropertyValue(nameof(ModifiedDate), ref fModifiedDate, value); }
        }

        /// <summary>
        /// Zlecenia produkcyjne branych pod uwagę w planie produkcyjnym
        /// </summary>
        [Association(@"ProductionPlanDetailReferencesProductionSchedule")]
        public XPCollection<ProductionPlanDetail> ProductionPlanDetails
        {
            // Not aggregated, unlike plans and allocations, so these details are not deleted
            // together with the schedule.
            get { return GetCollection<ProductionPlanDetail>(nameof(ProductionPlanDetails)); }
        }

        /// <summary>
        /// Pojedyncza operacja zlecenia braa pod uwagę w planie produkcyjnym
        /// </summary>
        [Association(@"ProductionOrderOperationReferencesProductionSchedule")]
        public XPCollection<ProductionOrderOperation> ProductionOrderOperations
        {
            get { return GetCollection<ProductionOrderOperation>(nameof(ProductionOrderOperations)); }
        }

        /// <summary>
        /// Bieżące wykonywane operacje - automatycznie realokowane
        /// </summary>
        public XPCollection<ProductionOrderOperation> ProductionCurrentOrderOperations
        {
            get
            {
                // The filter has no schedule condition: it selects operations from any schedule
                // whose OperationStatus is anything other than Done.
                CriteriaOperator filt = new OperandProperty(nameof(ProductionOrderOperation.OperationStatus)) != new OperandValue(OperationStatus.Done);

                // Each read builds and returns a new collection that loads its objects lazily, so
                // two reads give separate collection instances.
                return new XPCollection<ProductionOrderOperation>(Session, filt);
            }
        }

        /// <summary>
        /// Przydzieloenia na stanowisko 
        /// </summary>
        [Association(@"ProductionMachineAllocationReferencesProductionSchedule"), Aggregated]
        public XPCollection<ProductionMachineAllocation> ProductionMachineAllocations
        {
            // Aggregated: deleting the schedule deletes these allocations too, and the same holds
            // for ProductionPlans below.
            get { return GetCollection<ProductionMachineAllocation>(nameof(ProductionMachineAllocations)); }
        }

        /// <summary>
        /// Zlecenia produkcyjne - automatyczne lub ręczne założenia
        /// </summary>       
        [Association(@"ProductionPlanReferencesProductionSchedule"), Aggregated]
        public XPCollection<ProductionPlan> ProductionPlans
        {
            get { return GetCollection<ProductionPlan>(nameof(ProductionPlans)); }
        }
    }
}
