/*
 * Records one allocation of a machine to scheduled work: the schedule, the order operation and the
 * plan detail the work belongs to, the machine doing it, the time window and the amount of work
 * assigned. Each reference is stored in its own ID column and tied to the other class through a
 * named association. All setters go through SetPropertyValue for change tracking, and no value is
 * derived here.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Services;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deferred deletion is off, so deleting an allocation removes its row instead of flagging it.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionMachineAllocation : XPCustomObject
    {
        #region Persistent
        private int fID;
        private ProductionSchedule fSchedule;
        private ProductionOrderOperation fOrderLine;
        private ProductionPlanDetail fPlanDetail;
        private ProductionMachine fMachine;
        private DateTime fStartDate; 
        private DateTime fEndDate;
        private decimal fUnit;
        private decimal fAllocatedWork;
        #endregion

        public ProductionMachineAllocation(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }


        #region Accessors
        /// <summary>
        /// Key(true) lets XPO generate the ID on the first save; before that the property holds 0.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        /// <summary>
        /// Schedule, OrderLine, PlanDetail and Machine each map to an explicit ID column, and each
        /// association name must match the attribute on the referenced class.
        /// </summary>
        [Persistent("ScheduleID")]
        [Association("ProductionMachineAllocationReferencesProductionSchedule")]
        public ProductionSchedule Schedule
        {
            get { return fSchedule; }
            set { SetPropertyValue<ProductionSchedule>("Schedule", ref fSchedule, value); }
        }
        [Persistent("OrderLineID")]
        [Association("ProductionMachineAllocationReferencesProductionOrderOperation")]
        public ProductionOrderOperation OrderLine
        {
            get { return fOrderLine; }
            set { SetPropertyValue<ProductionOrderOperation>("OrderLine", ref fOrderLine, value); }
        }
        [Persistent("PlanDetailID")]
        [Association("ProductionMachineAllocationReferencesProductionPlanDetail")]
        public ProductionPlanDetail PlanDetail
        {
            get { return fPlanDetail; }
            set { SetPropertyValue<ProductionPlanDetail>("PlanDetail", ref fPlanDetail, value); }
        }
        [Persistent("MachineID")]
        [Association("ProductionMachineAllocationReferencesProductionMachine")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue<ProductionMachine>("Machine", ref fMachine, value); }
        }

        /// <summary>
        /// DateTime is non-nullable here, so an unset start or end date holds DateTime.MinValue
        /// rather than NULL.
        /// </summary>
        public DateTime StartDate
        {
            get { return fStartDate; }
            set { SetPropertyValue<DateTime>("StartDate", ref fStartDate, value); }
        }

        public DateTime EndDate
        {
            get { return fEndDate; }
            set { SetPropertyValue<DateTime>("EndDate", ref fEndDate, value); }
        }
        /// <summary>
        /// Unit and AllocatedWork are stored as decimal(28,5), with five digits after the decimal
        /// point.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal Unit
        {
            get { return fUnit; }
            set { SetPropertyValue<decimal>("Unit", ref fUnit, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal AllocatedWork
        {
            get { return fAllocatedWork; }
            set { SetPropertyValue<decimal>("AllocatedWork", ref fAllocatedWork, value); }
        }
        #endregion
    }
}
