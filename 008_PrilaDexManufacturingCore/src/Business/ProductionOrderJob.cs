/*
 * Records one work entry on a production order: the worker, operation, machine, hours and the good
 * and rejected quantities. Property changes drive side effects. Start and end times can recompute
 * the hours, a chosen operation can fill in the machine, and entered hours can move the operation
 * and order to running states. Before each save that is not a delete, Validate runs its checks in
 * order, several of them switched by system parameters. The first failing check stores its text in
 * ValidationMessage, and OnSaving throws it as a ValidationError. Deleting can save the
 * operation's order when a system parameter is set.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using System;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Business {
    [DevExpress.Xpo.DeferredDeletionAttribute(false)]
    public partial class ProductionOrderJob : XPCustomObject
    {
        public ProductionOrderJob(Session session) : base(session) { }

        int fID;
        [DevExpress.Xpo.KeyAttribute(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }
        ProductionOrder fOrder;
        [DevExpress.Xpo.PersistentAttribute("OrderID")]
        [DevExpress.Xpo.Association(@"ProductionOrderJobReferencesProductionOrder")]
        public ProductionOrder Order
        {
            get { return fOrder; }
            set { SetPropertyValue("Order", ref fOrder, value); }
        }
        ProductionWorker fWorker;
        [DevExpress.Xpo.PersistentAttribute("WorkerID")]
        [DevExpress.Xpo.Association(@"ProductionOrderJobReferencesProductionWorker")]
        public ProductionWorker Worker
        {
            get { return fWorker; }
            set { SetPropertyValue("Worker", ref fWorker, value); }
        }
        ProductionOrderOperation fOperation;
        [DevExpress.Xpo.PersistentAttribute("OperationID")]
        [DevExpress.Xpo.Association(@"ProductionOrderJobReferencesProductionOrderOperation")]
        public ProductionOrderOperation Operation
        {
            get { return fOperation; }
            set { SetPropertyValue("Operation", ref fOperation, value); }
        }
        DateTime? fOperationDate;
        public DateTime? OperationDate
        {
            get { return fOperationDate; }
            set { SetPropertyValue("OperationDate", ref fOperationDate, value); }
        }
        decimal fWorkhours;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal Workhours
        {
            get { return fWorkhours; }
            set { SetPropertyValue("Workhours", ref fWorkhours, value); }
        }
        int? fUserIDExt;
        public int? UserIDExt
        {
            get { return fUserIDExt; }
            set { SetPropertyValue("UserIDExt", ref fUserIDExt, value); }
        }
        string fUserName;
        [DevExpress.Xpo.Size(200)]
        public string UserName
        {
            get { return fUserName; }
            set { SetPropertyValue("UserName", ref fUserName, value); }
        }
        DateTime fDateStart;
        public DateTime DateStart
        {
            get { return fDateStart; }
            set { SetPropertyValue("DateStart", ref fDateStart, value); }
        }
        DateTime fDateEnd;
        public DateTime DateEnd
        {
            get { return fDateEnd; }
            set { SetPropertyValue("DateEnd", ref fDateEnd, value); }
        }
        decimal? fQTYMaked;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYMaked
        {
            get { return fQTYMaked; }
            set { SetPropertyValue("QTYMaked", ref fQTYMaked, value); }
        }
        decimal? fQTYRotten;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal? QTYRotten
        {
            get { return fQTYRotten; }
            set { SetPropertyValue("QTYRotten", ref fQTYRotten, value); }
        }
        ProductionMachine fMachine;
        [DevExpress.Xpo.PersistentAttribute("MachineID")]
        [DevExpress.Xpo.Association(@"ProductionOrderJobReferencesProductionMachine")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue("Machine", ref fMachine, value); }
        }
        bool fOperationCompleted;
        public bool OperationCompleted
        {
            get { return fOperationCompleted; }
            set { SetPropertyValue("OperationCompleted", ref fOperationCompleted, value); }
        }
        string fComments;
        [DevExpress.Xpo.Size(200)]
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue("Comments", ref fComments, value); }
        }
        /// <summary>
        /// A public field, not persisted, that Validate clears and then fills with the text of the
        /// first failing check.
        /// </summary>
        [DevExpress.Xpo.NonPersistent]
        public string ValidationMessage = "";
        /// <summary>
        /// With detailed worker time on, both dates start at today's midnight. Since they are
        /// equal, a save without editing them fails the end-after-start check.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            OperationDate = DateTime.Today;
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
            {
                DateStart = DateTime.Today;
                DateEnd = DateTime.Today;
            }
        }

        private bool Validate()
        {
            ValidationMessage = "";

            // Loads inventory lines that have a status, a kind and an order, then filters them in
            // memory. At least one must be an issued Issue or IssueCorrection line for this job's
            // order, so this check reads Order.ID.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersCheckIssueExistBeforeOperationStart))
            {
                CriteriaOperator _filterCriteria = CriteriaOperator.Parse("[DocStatus] Is Not Null && [StockDocKind] Is Not Null && [Order.ID] Is Not Null");

                XPCollection<ProductionInventoryDoc> allDocs = new XPCollection<ProductionInventoryDoc>(Session, _filterCriteria);

                bool isAnyIssue = allDocs.Any(c => c != null && c.DocStatus == Enums.StockDocStatus.Issued 
                && (c.StockDocKind == StockDocKind.Issue || c.StockDocKind == StockDocKind.IssueCorrection) 
                && c.Order.ID == Order.ID);

                if (!isAnyIssue)
                {
                    ValidationMessage = "Nie pobrano surowców!";
                    return false;
                }
            }

            if (Worker == null)
            {
                ValidationMessage = "Brak wybranego pracownika na karcie!";
                return false;
            }
            if (Operation == null)
            {
                ValidationMessage = "Brak wybranej operacji na karcie!";
                return false;
            }

            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
            {
                if (DateStart.Year < 1750)
                {
                    ValidationMessage = "Brak daty rozpoczęcia w karcie pracy!";
                    return false;
                }
                if (DateEnd.Year < 1750)
                {
                    ValidationMessage = "Brak daty zakończenia w karcie pracy!";
                    return false;
                }
                // Both times are rounded up to the whole minute first. Start 10:00:10 and end
                // 10:00:20 both become 10:01 and are rejected, while start 10:00:00 and end
                // 10:00:01 give 10:00 and 10:01 and pass.
                if (RoundUp(DateEnd, TimeSpan.FromMinutes(1)) <= RoundUp(DateStart, TimeSpan.FromMinutes(1)))
                {
                    ValidationMessage = "Data zakończenia musi być poźniejsza od daty rozpoczęcia!";
                    return false;
                }
            }
            else
            {
                if (!OperationDate.HasValue)
                {
                    ValidationMessage = "Brak daty w karcie pracy!";
                    return false;
                }
            }
            if (Workhours <= 0)
            {
                ValidationMessage = "Brak podanego czasu w karcie pracy!";
                return false;
            }
            if (QTYMaked < 0)
            {
                ValidationMessage = "Ilość dobra na karcie pracy nie może być mniejsza od 0!";
                return false;
            }
            // Sums QTYMaked over the order's jobs for the same operation and subtracts this job's
            // own value, so a job already in the collection is not counted twice. For example,
            // planned 100 with other jobs at 60 and this job at 50 leaves 40 and fails. A null
            // QTYMaked makes the lifted comparisons false and passes.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersCompareGoodQuantityWithPlannedQuantity))
            {
                decimal? qtyAll =
                    Order.ProductionOrderJobs
                    .Where(c => c.Operation.ID == Operation.ID)
                    .Sum(c => c.QTYMaked) -
                    QTYMaked;
                decimal qtyPlanned = Order.QTYPlanned - (qtyAll == null ? 0 : (decimal)qtyAll);
                if (qtyPlanned < QTYMaked)
                {
                    ValidationMessage = "Ilość dobra nie może być większa od ilości zleconej!" + string.Format("\nPozostało {0}", qtyPlanned);
                    return false;
                }
            }
            if (QTYRotten < 0)
            {
                ValidationMessage = "Ilość zła na karcie pracy nie może być mniejsza od 0!";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rounds ticks up to the next multiple of d. For example, 10:00:30 becomes 10:01:00, and
        /// an exact minute stays unchanged.
        /// </summary>
        private DateTime RoundUp(DateTime dt, TimeSpan d)
        {
            return new DateTime((dt.Ticks + d.Ticks - 1) / d.Ticks * d.Ticks);
        }

        /// <summary>
        /// Hours between start and end are rounded to 2 places with banker's rounding, so 08:00 to
        /// 08:20 gives 0.33. An end not after the start gives 0.
        /// </summary>
        private void CalculateTimeSpan()
        {
            if (DateEnd > DateStart)
            {
                var intervalAsTimeSpan = DateEnd.Subtract(DateStart);
                Workhours = Math.Round(new decimal(intervalAsTimeSpan.TotalHours), 2);
            }
            else
            {
                Workhours = 0;
            }
        }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            
            // Side effects are skipped while XPO loads the object, so reading saved rows does not
            // change them.
            if (!IsLoading)
            {
                if (propertyName == "DateStart" | propertyName == "DateEnd")
                    {
                        if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
                        {
                            CalculateTimeSpan();
                        }
                    }   
                if (propertyName == "Operation")
                {
                    // The machine is filled in only when the operation has exactly one machine
                    // allocation; zero or several leave Machine as it is.
                    if (Operation != null && Operation.ProductionMachineAllocations.Count == 1)
                    {
                        Machine = Operation.ProductionMachineAllocations[0].Machine;
                    }
                }

                // This branch also runs when CalculateTimeSpan sets Workhours. A Steady operation
                // moves to Running only for positive hours, while an Open order moves to
                // InProgress on any change of hours.
                if (propertyName == "Workhours")  //gdy jest wypełniony czas trwania operacji
                {                    
                    if (Operation != null && Operation.OperationStatus == OperationStatus.Steady && Workhours > 0)
                    {
                        Operation.OperationStatus = OperationStatus.Running;
                    }
                    if (Order != null && Order.OrderStatus == ProductionOrderStatus.Open)
                        Order.OrderStatus = ProductionOrderStatus.InProgress;
                }
            }
            
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // UserName is copied from the worker on every save, including a delete, and becomes
            // empty when no worker is set.
            UserName = Worker?.Name ?? string.Empty;
            
            if (!IsDeleted)
            {
                if (!Validate())
                {
                    throw new BaseObjects.ValidationError(ValidationMessage);
                }
            }
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // With the parameter on, the operation's order is saved while the job is deleted. This
            // reads Operation.Order, so the operation needs an order.
            if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersFillOperationsFromJobs))
            {
                if (Operation != null)
                    Operation.Order.Save();
            }
        }
    }
}
