using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The jobs of the workers on the operations: planned, started, reported and their history.</summary>
    public interface IJobService
    {
        ICollection<FinishedJob> CheckOrderHistory(Order selectedOrder);

        /// <summary>The job done that the logged worker's started job is reported with.</summary>
        FinishedJob GetFinishedJob();

        /// <summary>Keeps the worker's note with the job he has reported.</summary>
        bool AddNote(string note);

        /// <summary>Whether the operation has operations to be done before it, and which.</summary>
        Tuple<bool, List<int>> HasOperationPrecedesor(int selectedOperationId);

        bool IsOperationFinished(int precedesorOperationId);

        StartedJob GetStartedJobForUser(int plannedJobId);

        bool CanUserStartNewJob(int userId, int? plannedJobId);

        PlannedJob CreatePlannedJob(MachineCenter machineCenter, Machine machine);

        ICollection<PlannedJob> GetJobs(Expression<Func<ProductionOrderPlannedJob, bool>> predicate);

        ICollection<PlannedJob> GetUserOperations(int selectedUserId);

        ICollection<OperationListView> GetUserOperationListView(int selectedUserId);

        PlannedJob GetUserOperationByPlannedJobId(int plannedJobId, int selectedUserId);

        OperationState? GetOperationState(JobStatus jobStatus);

        /// <summary>Reports the logged worker's started job with the good and scrap quantities.</summary>
        bool AddFinishedJob(bool isCompleted, double qtyMaked, double qtyRotten);

        /// <summary>The hours of the time span in the operation's unit of time.</summary>
        decimal GetWorkHours(string uom, TimeSpan? timeSpan);

        void CheckIsCompleted(int jobId);

        /// <summary>Sums the jobs done on the operation into it and sets its status.</summary>
        void UpdateOrderOperation(int orderOperationId, bool isCompleted);

        StartedJob StartPlannedJob(PlannedJob plannedJob);

        /// <summary>Sets on each workstation of the list the state of the worker's job on the operation there.</summary>
        void GetJobStatesOnMachinesInOperation(int userId, int? operationId, IEnumerable<INullViewItem> mergedMachines);

        ColorStateOperation GetStateOperationInfo(int operationId, int userId, int planedjobId);

        /// <summary>Leaves out the jobs finished more than a day ago and groups the rest.</summary>
        ICollection<OperationListView> FiltrOperations(IEnumerable<OperationListView> operations);

        ICollection<OperationListView> GroupOperations(IEnumerable<OperationListView> operations);

        Machine GetMachineById(int machineId);

        StartedJob GetStartedJobWithWithFinshedJobAndPlanedJobById(int startedJobId);
    }
}
