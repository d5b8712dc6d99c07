/*
 * Stores one planned job of a production order operation as an XPO row. The row assigns a worker
 * and a machine, holds the planned and actual start and end times, the planned, made and rejected
 * quantities, and status values. The worker, machine centre and machine names are kept as separate
 * text columns beside the Worker and Machine references, and nothing here keeps the two in step.
 * Each actual start of the job is a ProductionOrderStartedJob row that points back here, and those
 * rows are reached through ProductionOrderStartedJobs. Construction and saving add no behaviour
 * beyond XPO's own.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deleting the object removes its row immediately instead of marking it.
    /// </summary>
    [DeferredDeletionAttribute(false)]
    public class ProductionOrderPlannedJob : XPCustomObject
    {
        #region Private Fields

        int fID;
        string fWorkerName;
        string fMachineCenterName;
        string fMachineName;
        ProductionWorker fWorker;
        ProductionOrderOperation fOrderOperation;
        /// <summary>
        /// Only OperationDate is nullable. The other DateTime fields default to DateTime.MinValue
        /// until they are set.
        /// </summary>
        DateTime? fOperationDate;
        DateTime fDateStart;
        DateTime fDateEnd;
        decimal fQTYMaked;
        decimal fQTYRotten;
        decimal fQTYPlanned;
        ProductionMachine fMachine;
        /// <summary>
        /// OperationCompleted and OperationStatus are stored independently, and nothing here
        /// derives one from the other.
        /// </summary>
        bool fOperationCompleted;
        int fOperationStatus;
        DateTime fPlannedDateStart;
        DateTime fPlannedDateEnd;
        string fLineComment;

        #endregion

        #region Public Properties

        #region OperationStatusString
        /// <summary>
        /// OperationStatusString
        /// </summary>
        [NonPersistent]
        public string OperationStatusString { get; set; }
        #endregion 

        #region Id
        /// <summary>
        /// Id
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion

        #region WorkerName
        /// <summary>
        /// WorkerName
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Pracownik")]
        public string WorkerName
        {
            get { return fWorkerName; }
            set { SetPropertyValue<string>("WorkerName", ref fWorkerName, value); }
        }
        #endregion

        #region MachineCenterName
        /// <summary>
        /// MachineCenterName
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Gniazdo")]
        public string MachineCenterName
        {
            get { return fMachineCenterName; }
            set { SetPropertyValue<string>("MachineCenterName", ref fMachineCenterName, value); }
        }
        #endregion

        #region MachineName
        /// <summary>
        /// MachineName
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Stanowisko")]
        public string MachineName
        {
            get { return fMachineName; }
            set { SetPropertyValue<string>("MachineName", ref fMachineName, value); }
        }
        #endregion

        #region Worker
        /// <summary>
        /// Worker
        /// </summary>
        [Persistent("WorkerID")]
        [Association("ProductionOrderPlannedJobReferencesProductionWorker")]
        public ProductionWorker Worker
        {
            get { return fWorker; }
            set { SetPropertyValue<ProductionWorker>("Worker", ref fWorker, value); }
        }
        #endregion

        #region OrderOperation
        /// <summary>
        /// OrderOperation
        /// </summary>
        [Persistent("OperationID")]
        [Association("ProductionOrderPlannedJobReferencesProductionOrderOperation")]
        public ProductionOrderOperation OrderOperation
        {
            get { return fOrderOperation; }
            set { SetPropertyValue<ProductionOrderOperation>("OrderOperation", ref fOrderOperation, value); }
        }
        #endregion

        #region OperationDate
        /// <summary>
        /// OperationDate
        /// </summary>
        public DateTime? OperationDate
        {
            get { return fOperationDate; }
            set { SetPropertyValue<DateTime?>("OperationDate", ref fOperationDate, value); }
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

        #region QTYMaked
        /// <summary>
        /// QTYMaked
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal QTYMaked
        {
            get { return fQTYMaked; }
            set { SetPropertyValue<decimal>("QTYMaked", ref fQTYMaked, value); }
        }
        #endregion

        #region QTYRotten
        /// <summary>
        /// QTYRotten
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal QTYRotten
        {
            get { return fQTYRotten; }
            set { SetPropertyValue<decimal>("QTYRotten", ref fQTYRotten, value); }
        }
        #endregion

        #region QTYPlanned
        /// <summary>
        /// QTYPlanned
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal QTYPlanned
        {
            get { return fQTYPlanned; }
            set { SetPropertyValue<decimal>("QTYPlanned", ref fQTYPlanned, value); }
        }
        #endregion

        #region Machine
        /// <summary>
        /// The property maps to the MachineID column and belongs to an association whose name must
        /// match the one on the machine's side.
        /// </summary>
        [Persistent("MachineID")]
        [Association("ProductionOrderPlannedJobReferencesProductionMachine")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue<ProductionMachine>("Machine", ref fMachine, value); }
        }
        #endregion

        #region OperationCompleted
        public bool OperationCompleted
        {
            get { return fOperationCompleted; }
            set { SetPropertyValue<bool>("OperationCompleted", ref fOperationCompleted, value); }
        }
        #endregion
        #region OperationStatus
        public int OperationStatus
        {
            get { return fOperationStatus; }
            set { SetPropertyValue<int>("OperationStatus", ref fOperationStatus, value); }
        }
        #endregion
        #region ProductionOrderStartedJobs
        /// <summary>
        /// This is the collection side of the association that ProductionOrderStartedJob.PlannedJob
        /// declares. XPO loads it on first access and keeps it in step as started jobs are linked
        /// or unlinked.
        /// </summary>
        [Association("ProductionOrderStartedJobReferencesProductionOrderPlannedJob")]
        public XPCollection<ProductionOrderStartedJob> ProductionOrderStartedJobs
        {
            get
            {
                return GetCollection<ProductionOrderStartedJob>("ProductionOrderStartedJobs");
            }
        }

        
        #endregion
        #region PlannedDateStart
        /// <summary>
        /// The planned start is independent of DateStart, and nothing here orders the planned times
        /// against the actual ones.
        /// </summary>
        public DateTime PlannedDateStart
        {
            get { return fPlannedDateStart; }
            set { SetPropertyValue<DateTime>("PlannedDateStart", ref fPlannedDateStart, value); }
        }
        #endregion

        #region PlannedDateEnd
        /// <summary>
        /// PlannedDateEnd
        /// </summary>
        public DateTime PlannedDateEnd
        {
            get { return fPlannedDateEnd; }
            set { SetPropertyValue<DateTime>("PlannedDateEnd", ref fPlannedDateEnd, value); }
        }
        #endregion

        #region LineComment
        /// <summary>
        /// Comment
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Opis")]
        public string LineComment
        {
            get { return fLineComment; }
            set { SetPropertyValue<string>("LineComment", ref fLineComment, value); }
        }
        #endregion

        #endregion

        public ProductionOrderPlannedJob(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
