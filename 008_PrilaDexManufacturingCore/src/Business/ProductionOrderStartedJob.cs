/*
 * Stores one actual start of a planned production job as an XPO row. The row links back to its
 * ProductionOrderPlannedJob and also points to an order job and a machine, with start and end
 * times. Optimistic locking is off, so concurrent saves of the same row are not detected and the
 * last save wins. Only the PlannedJob reference takes part in an association, so started jobs can
 * be listed from the planned job but not from the order job or the machine.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With optimistic locking disabled, XPO keeps no lock column for this class and raises no
    /// conflict when two sessions edit the same row.
    /// </summary>
    [OptimisticLocking(false)]
    [DeferredDeletionAttribute(false)]
    public class ProductionOrderStartedJob : XPCustomObject
    {
        #region Private Fields
        private int fId;
        private ProductionOrderPlannedJob fPlannedJob;
        private ProductionOrderJob fOrderJob;
        private DateTime fDateStart;
        private DateTime fDateEnd;
        private ProductionMachine fMachine;
        #endregion

        #region Public Properties

        #region Id
        /// <summary>
        /// Id
        /// </summary>
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue<int>("Id", ref fId, value); }
        }
        #endregion

        #region PlannedJob
        /// <summary>
        /// PlannedJob
        /// </summary>
        [Persistent("PlannedJobID")]
        [Association("ProductionOrderStartedJobReferencesProductionOrderPlannedJob")]
        public ProductionOrderPlannedJob PlannedJob
        {
            get { return fPlannedJob; }
            set { SetPropertyValue<ProductionOrderPlannedJob>("PlannedJob", ref fPlannedJob, value); }
        }
        #endregion

        #region OrderJob
        /// <summary>
        /// OrderJob
        /// </summary>
        [Persistent("OrderJobID")]
        public ProductionOrderJob OrderJob
        {
            get { return fOrderJob; }
            set { SetPropertyValue<ProductionOrderJob>("OrderJob", ref fOrderJob, value); }
        }
        #endregion

        #region DateStart
        /// <summary>
        /// DateStart
        /// </summary>
        public DateTime DateStart
        {
            get { return fDateStart; }
            set { SetPropertyValue<DateTime>("DateStart", ref fDateStart, value); }
        }
        #endregion

        #region DateEnd
        /// <summary>
        /// DateEnd
        /// </summary>
        public DateTime DateEnd
        {
            get { return fDateEnd; }
            set { SetPropertyValue<DateTime>("DateEnd", ref fDateEnd, value); }
        }
        #endregion
 
 
        #region Machine
        /// <summary>
        /// The property maps to the MachineID column. It has no association, and nothing makes it
        /// match the machine of the planned job.
        /// </summary>
        [Persistent("MachineID")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue<ProductionMachine>("Machine", ref fMachine, value); }
        }
        #endregion
        #endregion

        public ProductionOrderStartedJob(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
