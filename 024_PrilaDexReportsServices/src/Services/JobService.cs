/*
 * Reads and writes production job records through short-lived ProductionDbContext instances and
 * converts the entity rows to view models with OperationMapper. A job moves through these methods
 * in order: CreatePlannedJob adds a planned row, StartPlannedJob adds a started row and sets the
 * planned row to in process, and AddFinishedJob or CheckIsCompleted closes it, with
 * UpdateOrderOperation recalculating the operation's totals. Several methods read shared state
 * held outside the class: the selected user and that user's StartedJob from the user repository,
 * and the selected order and operation from the order repository. These must be set before such a
 * method is called. Operation lists go through three steps: GetUserOperationListView runs raw SQL,
 * FiltrOperations drops stale rows, and GroupOperations marks runs of jobs. CanUserStartNewJob and
 * GetJobStatesOnMachinesInOperation then read the GroupIndex, IsGroupFinished and IsLastInGroup
 * flags that these steps set.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System;
using System.Linq;
using Symfonia.MF.Reports.Models.Utils;

namespace PrilaDex.Reports.Services.Services
{
    /// <summary>
    /// The class keeps no job data of its own between calls, so each result depends on the database
    /// and on whichever user, order, operation and machine the injected repositories have selected
    /// at the time of the call.
    /// </summary>
    public class JobService : IJobService
    {
        #region Repository & Services

        /// <summary>
        /// Supplies the database server's clock for every start and end time written here, so
        /// stored times do not depend on the client machine's clock.
        /// </summary>
        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// Its SelectedUser supplies the worker id and the current StartedJob, whose PlannedJob and
        /// FinishedJobId several methods use to find rows; AddNote also writes a refreshed
        /// FinishedJob back onto it.
        /// </summary>
        private readonly IUserRepository _userRepository;
        /// <summary>
        /// Read only in StartPlannedJob, for the id of the currently selected merged machine.
        /// </summary>
        private readonly IMachineCenterRepository _machineCenterRepository;
        /// <summary>
        /// Receives the full exception text when the catch blocks of the write methods report an
        /// error.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Its SelectedOperation is used by CreatePlannedJob, and its SelectedOrder by
        /// GetJobStatesOnMachinesInOperation.
        /// </summary>
        private readonly IOrderRepository _oredrRepository;
        /// <summary>
        /// Read only in CanUserStartNewJob, to find out whether a worker may run several operations
        /// at once.
        /// </summary>
        private readonly ISettingsService _settingsService;
        private readonly ILanguageManager _languageManager;

        /// <summary>
        /// Every public method except GroupOperations passes its body to this executor, together
        /// with a JobServiceMethod tag and its own arguments, and returns whatever ExecuteMethod
        /// returns.
        /// </summary>
        public MethodExecutor<JobServiceMethod> Executor { get; } = new MethodExecutor<JobServiceMethod>();
        #endregion

        /// <summary>
        /// Only stores the collaborators. None of them is checked for null here, so a missing one
        /// shows up when a method first uses it.
        /// </summary>
        public JobService(IDatabaseRepository databaseRepository, IOrderRepository oredrRepository, IUserRepository userRepository, IMachineCenterRepository machineCenterRepository, IDialogService dialogService, ISettingsService settingsService, ILanguageManager languageManager)
        {
            _databaseRepository = databaseRepository;
            _oredrRepository = oredrRepository;
            _userRepository = userRepository;
            _machineCenterRepository = machineCenterRepository;
            _dialogService = dialogService;
            _settingsService = settingsService;
            _languageManager = languageManager;
        }

        #region Order History & Notes

        /// <summary>
        /// On any exception this returns null, not an empty collection, so callers have to handle
        /// both a null result and an empty result.
        /// </summary>
        public ICollection<FinishedJob> CheckOrderHistory(Order selectedOrder)
        {
            return Executor.ExecuteMethod<ICollection<FinishedJob>>(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        // The machine and the operation, order and production operation
                        // navigations are loaded in the same query, so that OperationMapper finds
                        // them already filled in for each row.
                        var orderJobs = db.ProductionOrderJobs
                            .Include(x => x.Machine)
                            .Include(x => x.OrderOperation)
                            .Include(x => x.OrderOperation.ProductionOperation)
                            .Include(x => x.OrderOperation.ProductionOrder)
                            .Where(job => job.OrderOperation.ProductionOrder.Id == selectedOrder.ID)
                            .ToList();

                        var finishedJobs = orderJobs.Select(x => OperationMapper.ToFinishedJob(x)).ToList();

                        return finishedJobs;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }, JobServiceMethod.CheckOrderHistory, selectedOrder);
        }

        /// <summary>
        /// The row is found through the FinishedJobId of the selected user's StartedJob. There is
        /// no try block here, so a missing user or started job makes the lambda throw instead of
        /// returning a value.
        /// </summary>
        public FinishedJob GetFinishedJob()
        {
            return Executor.ExecuteMethod<FinishedJob>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var finishedJob = db.ProductionOrderJobs
                        .FirstOrDefault(x => x.Id == _userRepository.SelectedUser.StartedJob.FinishedJobId);

                    var result = OperationMapper.ToFinishedJob(finishedJob);

                    return result;
                }
            }, JobServiceMethod.GetFinishedJob);
        }

        /// <summary>
        /// Overwrites the finished job's Comments instead of adding to them. Returns true even when
        /// no finished job row is found, and false only when an exception is thrown.
        /// </summary>
        public bool AddNote(string note)
        {
            return Executor.ExecuteMethod<bool>(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        var finishedJob = db.ProductionOrderJobs
                            .FirstOrDefault(x => x.Id == _userRepository.SelectedUser.StartedJob.FinishedJobId);

                        if (finishedJob != null)
                        {
                            if (!string.IsNullOrWhiteSpace(note))
                            {
                                // Each newline becomes "\n\r\n", and the same sequence is then
                                // added at the end. For example, "a\nb" is stored as
                                // "a\n\r\nb\n\r\n". A null or whitespace-only note clears the
                                // column instead.
                                finishedJob.Comments = note.Replace("\n", "\n\r\n");
                                finishedJob.Comments += "\n\r\n";
                            }
                            else
                            {
                                finishedJob.Comments = null;
                            }

                            // The entity is already tracked by this context, so AddOrUpdate
                            // followed by SaveChanges writes the changed Comments to the existing
                            // row.
                            db.ProductionOrderJobs.AddOrUpdate(finishedJob);
                            db.SaveChanges();

                            // Replaces the cached finished job on the selected user, so later
                            // reads of that in-memory object show the new note without another
                            // query.
                            _userRepository.SelectedUser.StartedJob.FinishedJob = OperationMapper.ToFinishedJob(finishedJob);
                        }
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
            }, JobServiceMethod.AddNote, note);
        }

        /// <summary>
        /// The result is either (true, predecessor line ids) or (false, null). The second item is
        /// never an empty list, so callers should test the first item before using the list.
        /// </summary>
        public Tuple<bool, List<int>> HasOperationPrecedesor(int selectedOperationId)
        {
            return Executor.ExecuteMethod<Tuple<bool, List<int>>>(() =>
            {
                var predecessors = new List<int>();

                using (var db = new ProductionDbContext())
                {
                    // Each relation row whose OperationLineId is the given operation contributes
                    // its PredecesorLineId. Duplicates are kept.
                    predecessors = db.ProductionOrderRelations
                        .Where(c => c.OperationLineId == selectedOperationId)
                        .Select(c => c.PredecesorLineId)
                        .ToList();
                }

                if (predecessors.Count > 0)
                {
                    return new Tuple<bool, List<int>>(true, predecessors);
                }

                return new Tuple<bool, List<int>>(false, null);
            }, JobServiceMethod.HasOperationPrecedesor, selectedOperationId);
        }

        /// <summary>
        /// An operation counts as finished as soon as any one of its job rows has
        /// OperationCompleted set. No rows, or an exception, give false.
        /// </summary>
        public bool IsOperationFinished(int precedesorOperationId)
        {
            return Executor.ExecuteMethod<bool>(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        var completedFlags = db.ProductionOrderJobs
                            .Where(c => c.OrderOperation.Id == precedesorOperationId)
                            .Select(c => c.OperationCompleted)
                            .ToList();

                        // For example, flags {false, true} give true, while {false, false} or an
                        // empty list give false.
                        return completedFlags.Any(c => c);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }, JobServiceMethod.IsOperationFinished, precedesorOperationId);
        }

        #endregion

        #region Operations

        #region Started Job

        /// <summary>
        /// Despite the name, the lookup uses only the planned job id. It takes the first started
        /// job found for that planned job, and the user is not part of the query.
        /// </summary>
        public StartedJob GetStartedJobForUser(int plannedJobId)
        {
            return Executor.ExecuteMethod<StartedJob>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    // The planned job and its operation graph are loaded with the started job so
                    // the mapper can fill in the nested PlannedJob.
                    var result = db.ProductionOrderStartedJobs
                        .Include(c => c.PlannedJob)
                        .Include(c => c.PlannedJob.OrderOperation)
                        .Include(c => c.PlannedJob.OrderOperation.ProductionOperation)
                        .FirstOrDefault(x => x.PlannedJob.Id == plannedJobId);

                    var startedJob = OperationMapper.ToStartedJob(result);

                    return startedJob;
                }
            },JobServiceMethod.GetStartedJobForUser,plannedJobId);
        }
        /// <summary>
        /// Returns true only when parallel operations are switched off and the user has an active
        /// job other than plannedJobId. With no plannedJobId, any active job is enough. In every
        /// other case, including when parallel work is allowed, it returns false.
        /// </summary>
        public bool CanUserStartNewJob(int userId, int? plannedJobId)
        {
            return Executor.ExecuteMethod<bool>(() =>
            {
                var multipleOperationsInParallel = _settingsService.GetSettingMultipleOperationsInParallel();
                if (!multipleOperationsInParallel)
                {
                    // Builds the same filtered and grouped list the operation views use, so the
                    // check sees the IsGroupFinished flags set by GroupOperations.
                    var operations = GetUserOperationListView(userId);

                    var filtredOperations = FiltrOperations(operations);
                    // A job is active when its status is in process or paused and its run has no
                    // finished job in it.
                    var activeJobs = filtredOperations.Where(x => !x.IsGroupFinished && (x.JobStatus == JobStatus.InProcess || x.JobStatus == JobStatus.Paused));

                    if (activeJobs.Count() > 0)
                    {
                        if (plannedJobId.HasValue)
                        {
                            // Example: if the active jobs have planned ids {5}, then plannedJobId
                            // 5 gives false, 7 gives true, and null falls through to true.
                            return !activeJobs.Any(x => x.PlannedJobId == plannedJobId.Value);
                        }
                        return true;
                    }
                }
                return false;
            },JobServiceMethod.CanUserStartNewJob, userId, plannedJobId);
        }
        /// <summary>
        /// Adds a planned job in the Planed state for the selected user on the given machine. The
        /// job is linked to the order repository's selected operation, or to operation id 0 when
        /// none is selected. On an exception the message is shown and null is returned.
        /// </summary>
        public PlannedJob CreatePlannedJob(MachineCenter machineCenter, Machine machine)
        {
            return Executor.ExecuteMethod<PlannedJob>(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        // WorkerId reads SelectedUser.ID directly, so a null selected user throws
                        // here, and the catch below turns that into a dialog and a null result.
                        var plannedJob = new ProductionOrderPlannedJob()
                        {
                            MachineID = machine?.ID,
                            WorkerId = _userRepository.SelectedUser.ID,
                            WorkerName = _userRepository.SelectedUser?.Name,
                            MachineCenterName = machineCenter?.Name,
                            MachineName = machine?.Name,
                            JobStatus = (int)JobStatus.Planed,
                        };

                        var operation = _oredrRepository.SelectedOperation;
                        plannedJob.Description = operation?.LineComment;
                        plannedJob.OperationID = operation?.ID ?? 0;

                        db.ProductionOrderPlannedJobs.Add(plannedJob);
                        db.SaveChanges();

                        // Reads the row again after SaveChanges has set its Id, this time with the
                        // operation's order included, so the mapped PlannedJob carries its order.
                        plannedJob = db.ProductionOrderPlannedJobs
                            .Include(z => z.OrderOperation.ProductionOrder)
                            .FirstOrDefault(x => x.Id == plannedJob.Id);

                        var result = OperationMapper.ToPlannedJob(plannedJob);

                        return result;
                    }

                }
                catch(Exception ex)
                {
                    _dialogService.ShowMessage("CreatePlannedJob:\r\n " + ex.ToString());
                    return null;
                }

            }, JobServiceMethod.CreatePlannedJob, machineCenter, machine);
        }


        /// <summary>
        /// The predicate is an expression tree that Entity Framework turns into SQL, so it may use
        /// only members that can be translated. Only OrderOperation is loaded with each job.
        /// </summary>
        public ICollection<PlannedJob> GetJobs(System.Linq.Expressions.Expression<Func<ProductionOrderPlannedJob, bool>> predicate)
        {
            return Executor.ExecuteMethod<ICollection<PlannedJob>>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var resul = db.ProductionOrderPlannedJobs
                        .Include(x => x.OrderOperation)
                        .Where(predicate)
                        .ToList();
                 
                    var returnValue = resul.Select(x=> OperationMapper.ToPlannedJob(x)).ToList();

                    return returnValue;
                }
            },JobServiceMethod.GetJobs, predicate);
        }


        /// <summary>
        /// Returns the user's planned jobs whose order is Waiting or InProduction, with the full
        /// operation, order, plan, type and product graph loaded. AddFinishedJob uses it to confirm
        /// that the started job still belongs to such an order.
        /// </summary>
        public System.Collections.Generic.ICollection<PlannedJob> GetUserOperations(int selectedUserId)
        {
            return Executor.ExecuteMethod<ICollection<PlannedJob>>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var resul = db.ProductionOrderPlannedJobs
                        .Include(x => x.OrderOperation)
                        .Include(x => x.OrderOperation.ProductionOrder)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductionPlan)
                        .Include(x => x.OrderOperation.ProductionOperation)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductionOrderType)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductView)
                        .Where(x => x.WorkerId == selectedUserId && (x.OrderOperation.ProductionOrder.OrderStatus==(int)OrderStatus.Waiting || x.OrderOperation.ProductionOrder.OrderStatus == (int)OrderStatus.InProduction))
                        .ToList();


                    var returnValue = resul.Select(x => OperationMapper.ToPlannedJob(x)).ToList();

                    return returnValue;
                }
            },JobServiceMethod.GetUserOperations, selectedUserId);
        }

        /// <summary>
        /// SqlQuery maps result columns to OperationListView properties by name, so each alias in
        /// the SQL must match a property name exactly. A planned job can have several started jobs,
        /// each tied to its own finished job, so one planned job can give several rows.
        /// FiltrOperations and GroupOperations rely on getting these rows.
        /// </summary>
        public ICollection<OperationListView> GetUserOperationListView(int selectedUserId)
        {
            return Executor.ExecuteMethod<ICollection<OperationListView>>(() =>
            {
                var returnValue = new List<OperationListView>();

                using (var db = new ProductionDbContext())
                {
                    // The left joins keep planned jobs that have no started or finished job yet.
                    // OperationCompleted is worked out from whether the finished job has a
                    // DateEnd, and DateStart falls back to the started job's start when no
                    // finished job exists. Rows whose planned job has status 40 or 30 and no
                    // finished-job start are left out, as are orders whose status is not 0 or 10.
                    var sql = @"
                            select
                            pj.ID as 'PlannedJobId',
                            o.ID as 'OrderId',
                            o.DocNumber as 'DocNumber',
                            op.ID as 'OperationId',
                            oo.ID as 'OrderOperationId',
                            pj.OperationDate as 'OperationDate',
                            cast(case when oj.DateEnd is null then 0 else 1 end as bit) as 'OperationCompleted',
                            op.OperationCode as 'OperationCode',
                            op.OperationName as 'OperationName',
                            m.ID as 'MachineId',
                            m.Code as 'MachineCode',
                            m.Name as 'MachineName',
                            pj.MachineCenterName as 'MachineCenterName',
                            tw.id as 'ProductId',
                            tw.kod as 'ProductCode',
                            tw.nazwa as 'ProductName',
                            COALESCE(oj.DateStart, osj.DateStart) AS DateStart,
                            oj.DateEnd as 'DateEnd',
                            oj.QTYMaked as 'QTYMaked',
                            oj.QTYRotten as 'QTYRotten',
                            pj.OperationStatus as 'JobStatus',
                            pj.DateEnd as 'PlannedDataEnd'
                            from mf.ProductionOrderPlannedJob pj
                            left join mf.ProductionOrderOperation  oo on oo.ID=pj.OperationID
                            left join mf.ProductionOrder o on o.ID=oo.OrderID
                            left join mf.ProductionOperation op on op.ID=oo.OperationID
                            left join mf.ProductionMachine m on pj.MachineID=m.ID
                            left join mf.ProductionOrderStartedJob osj on osj.PlannedJobID=pj.ID
                            left join mf.ProductionOrderJob oj on oj.OrderID = o.ID and oj.OperationID = oo.ID and osj.OrderJobID = oj.ID
                            left join hm.tw tw on tw.ID=o.ItemID
                            where pj.WorkerID=@selectedUserId
                            and not (oj.DateStart is NULL and (pj.OperationStatus = 40 or pj.OperationStatus = 30))
                            and (o.OrderStatus=0 or o.OrderStatus=10)
                        ";

                    // The user id is sent as a SQL parameter and is not concatenated into the
                    // query text.
                    returnValue = db.Database.SqlQuery<OperationListView>(sql, new SqlParameter("@selectedUserId", selectedUserId)).ToList();
                }

                return returnValue;
            },JobServiceMethod.GetUserOperationListView, selectedUserId);
        }

        /// <summary>
        /// Applies the same worker and order-status filters as GetUserOperations, plus the planned
        /// job id. Returns null when the job does not exist, belongs to another worker or has an
        /// order in any other status.
        /// </summary>
        public PlannedJob GetUserOperationByPlannedJobId(int plannedJobId, int selectedUserId)
        {
            return Executor.ExecuteMethod<PlannedJob>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var job = db.ProductionOrderPlannedJobs
                        .Include(x => x.OrderOperation)
                        .Include(x => x.OrderOperation.ProductionOrder)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductionPlan)
                        .Include(x => x.OrderOperation.ProductionOperation)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductionOrderType)
                        .Include(x => x.OrderOperation.ProductionOrder.ProductView)
                        .FirstOrDefault(x => x.Id == plannedJobId && x.WorkerId == selectedUserId && (x.OrderOperation.ProductionOrder.OrderStatus == (int)OrderStatus.Waiting || x.OrderOperation.ProductionOrder.OrderStatus == (int)OrderStatus.InProduction));

                    if (job != null)
                    {
                        var plannedJob = OperationMapper.ToPlannedJob(job);

                        // Only the first started job for the planned job is attached. Without one,
                        // StartedJob is set to null.
                        var startedJob = db.ProductionOrderStartedJobs.FirstOrDefault(x => x.PlannedJobID == job.Id);
                        plannedJob.StartedJob = (startedJob != null) ? OperationMapper.ToStartedJob(startedJob) : null;

                        return plannedJob;
                    }

                    return null;
                }
            },JobServiceMethod.GetUserOperationByPlannedJobId, plannedJobId, selectedUserId);
        }


        /// <summary>
        /// Only the in-process, planned and paused statuses have an OperationState. Finished or any
        /// other status gives null, which GetJobStatesOnMachinesInOperation uses to clear a
        /// machine's state.
        /// </summary>
        public OperationState? GetOperationState(JobStatus jobStatus)
        {
            return Executor.ExecuteMethod<OperationState?>(() =>
            {
                if (jobStatus == JobStatus.InProcess) return OperationState.InProcess;
                else if (jobStatus == JobStatus.Planed) return OperationState.Planed;
                else if (jobStatus == JobStatus.Paused) return OperationState.Paused;
                else return null;
            }, JobServiceMethod.GetOperationState, jobStatus);
        }

        #endregion

        #region Finished Job
        /// <summary>
        /// The checks and the order status update run before the try block, so exceptions there are
        /// not caught in this method. Inside the try block each write has its own SaveChanges and
        /// no transaction is opened here. If a later step fails, the earlier rows stay saved; the
        /// error is shown and false is returned.
        /// </summary>
        public bool AddFinishedJob(bool isCompleted, double qtyMaked, double qtyRotten)
        {
            return Executor.ExecuteMethod<bool>(() =>
            {
                // The cached started job on the selected user drives the whole method: its
                // PlannedJob id is matched against the database, and its DateStart, Id and
                // MachineID are copied into the new rows.
                var startedJob = _userRepository.SelectedUser.StartedJob;

                var operations = GetUserOperations(_userRepository.SelectedUser.ID);

                var startedJobFromDb = operations.FirstOrDefault(x => x.Id == startedJob.PlannedJob.Id);

                // Returns false when the planned job is no longer among the user's jobs on Waiting
                // or InProduction orders, or when it is already finished, and nothing is written.
                if (startedJobFromDb == null)
                    return false;
                
                if (startedJobFromDb.JobStatus == JobStatus.Finished)
                    return false;

                using (var db = new ProductionDbContext())
                {
                    // An order status of -1 stops the method with false before anything is
                    // written. A Waiting order is moved to InProduction on the first finished job.
                    var order = db.ProductionOrders.FirstOrDefault(x => x.Id == startedJobFromDb.OrderOperation.OrderId);
                    if (order != null)
                    {
                        if (order.OrderStatus == -1)
                            return false;

                        if (order.OrderStatus == 0) // Update Order status if (OrderStatus == Waiting)
                        {
                            order.OrderStatus = (int)OrderStatus.InProduction; // Update Order status InProduction
                            db.ProductionOrders.AddOrUpdate(order);
                            db.SaveChanges();
                        }
                    }
                }

                // Update EndDate StartedJob
                var endDate = _databaseRepository.GetServerDatetime();

                // Needs the server time to be non-null, because .Value throws otherwise.
                var endDateValue = endDate.Value;

                decimal workHours = 0;
                // DateEnd is set on the cached object first so that the time span can be computed.
                // For example, a start at 08:00 and an end at 10:30 with UoM "min" gives 150 / 60
                // = 2.5 work hours.
                startedJob.DateEnd = endDateValue;
                var timeSpan = startedJob.DateEnd - startedJob.DateStart;
                workHours = GetWorkHours(startedJobFromDb.OrderOperation.UoM, timeSpan);

                try
                {
                    using (var dbMf = new ProductionDbContext())
                    {
                        var productionOrderOperation = dbMf.ProductionOrderOperations
                            .Include(z => z.ProductionOrder)
                            .FirstOrDefault(x => x.Id == startedJob.PlannedJob.OperationID);

                        var startedJobPlaned = dbMf.ProductionOrderPlannedJobs
                            .FirstOrDefault(x => x.Id == startedJob.PlannedJobID);

                        var startedJobFromDb1 = dbMf.ProductionOrderStartedJobs
                            .FirstOrDefault(x => x.Id == startedJob.Id);


                        // Add finished Job
                        var jobToAdd = new ProductionOrderJob
                        {
                            DateStart = startedJob.DateStart,
                            DateEnd = endDateValue,
                            WorkerID = startedJobPlaned?.WorkerId,
                            OperationID = productionOrderOperation?.Id,
                            MachineID = startedJob?.MachineID,
                            OperationCompleted = isCompleted,
                            WorkHours = workHours,
                            QTYMaked = (decimal)qtyMaked,
                            QTYRotten = (decimal)qtyRotten,
                            UserName = startedJobPlaned?.WorkerName,
                            OperationDate = endDateValue, 
                            OrderID = productionOrderOperation?.ProductionOrder?.Id,                               
                        };

                        // Saving here gives jobToAdd its Id, which is needed below to link the
                        // started job to this finished job.
                        dbMf.ProductionOrderJobs.Add(jobToAdd);
                        dbMf.SaveChanges();


                        // Update SatrtedJob
                        startedJobPlaned.JobStatus = isCompleted ? (int)JobStatus.Finished : (int)JobStatus.Paused;
                        startedJobPlaned.OperationCompleted = isCompleted;
                        // The planned job becomes Finished when isCompleted is true and Paused
                        // otherwise. A paused job can be started again, which adds another started
                        // job and another finished-job row for the same planned job.
                        dbMf.ProductionOrderPlannedJobs.AddOrUpdate(startedJobPlaned);
                        dbMf.SaveChanges();


                        // This link is how GetFinishedJob, AddNote and CheckIsCompleted later find
                        // the finished row from the started job.
                        startedJobFromDb1.FinishedJobId = jobToAdd.Id;
                        startedJobFromDb1.DateEnd = endDateValue;

                        dbMf.ProductionOrderStartedJobs.AddOrUpdate(startedJobFromDb1);
                        dbMf.SaveChanges();


                        // Runs with its own context after the rows above are saved, so the new job
                        // row is part of the recalculated totals.
                        UpdateOrderOperation(productionOrderOperation.Id, isCompleted);
                    }
                }
                catch(Exception ex)
                {
                    _dialogService.ShowMessage("AddFinishedJob:\r\n" + ex.ToString());
                    return false;
                }

                return true;
            },JobServiceMethod.AddFinishedJob, isCompleted, qtyMaked, qtyRotten);
        }

        /// <summary>
        /// Converts a duration to hours whatever the unit is called. "s" goes through seconds /
        /// 3600 and "min" through minutes / 60, while "rbg" and any other unit use TotalHours
        /// directly. Example: 90 seconds with "s" gives 90 / 3600 = 0.025. The unit is compared in
        /// lower case. A null uom or null timeSpan throws.
        /// </summary>
        public decimal GetWorkHours(string uom, TimeSpan? timeSpan)
        {
            return Executor.ExecuteMethod<decimal>(() =>
            {
                decimal workHours = 0;
                switch (uom.ToLower())
                {
                    case "rbg":
                        {
                            workHours = (decimal)timeSpan.Value.TotalHours;
                            break;
                        }
                    case "s":
                        {
                            var totalSeconds = (decimal)timeSpan.Value.TotalSeconds;
                            workHours = totalSeconds / 3600;
                            break;
                        }
                    case "min":
                        {
                            var totalMinutes = (decimal)timeSpan.Value.TotalMinutes;
                            workHours = totalMinutes / 60;
                            break;
                        }
                    default:
                        {
                            workHours = (decimal)timeSpan.Value.TotalHours;
                            break;
                        }
                }
                return workHours;
            },JobServiceMethod.GetWorkHours, uom, timeSpan);
        }

        /// <summary>
        /// Closes a planned job using the server time: it marks the planned job finished, sets the
        /// started job's end and updates that started job's finished-job row. When the order
        /// operation is still in process, the operation is also marked Completed. Errors are shown
        /// in the dialog, and the method returns nothing.
        /// </summary>
        public void CheckIsCompleted(int jobId)
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        var job = db.ProductionOrderPlannedJobs
                            .FirstOrDefault(x => x.Id == jobId);

                        // MES
                        if (job != null && job.OrderOperation.OperationStatus == (int)OperationStatus.InProcess)
                        {
                            // The operation's lock field is increased by one along with the status
                            // change, the same way UpdateOrderOperation and StartPlannedJob
                            // increase it when they change rows.
                            job.OperationCompleted = true;
                            job.OrderOperation.OperationStatus = (int)OperationStatus.Completed;
                            job.OrderOperation.OptimisticLockField = job.OrderOperation.OptimisticLockField + 1;
                        }

                        // MF
                        if (job != null)
                        {
                            job.OperationCompleted = true;
                            ProductionOrderJob productionOrderJob = null;

                            job.JobStatus = (int)JobStatus.Finished;
                            var endDate = _databaseRepository.GetServerDatetime();
                            // Uses the nullable server time as it is, so a null time would leave
                            // DateEnd null.
                            job.DateEnd = endDate;

                            var startedJob = db.ProductionOrderStartedJobs.FirstOrDefault(x => x.PlannedJobID == job.Id);

                            if (startedJob != null) // Update EndDate StartedJob
                            {
                                startedJob.DateEnd = endDate;

                                // Only the first started job of the planned job is used. If the
                                // planned job was paused and restarted, finished rows linked to
                                // the other started jobs are left as they are.
                                productionOrderJob = db.ProductionOrderJobs.FirstOrDefault(x => x.Id == startedJob.FinishedJobId);
                            }

                            if (productionOrderJob != null)
                            {
                                productionOrderJob.DateEnd = endDate;
                                productionOrderJob.OperationCompleted = true;
                                productionOrderJob.OptimisticLockField = productionOrderJob.OptimisticLockField + 1;
                            }

                            // All the changed rows are saved by a single SaveChanges call, which
                            // Entity Framework runs in one transaction, so they are stored
                            // together or not at all.
                            db.ProductionOrderPlannedJobs.AddOrUpdate(job);
                            if (startedJob != null)
                            {
                                db.ProductionOrderStartedJobs.AddOrUpdate(startedJob);
                            }
                            if (productionOrderJob != null)
                            {
                                db.ProductionOrderJobs.AddOrUpdate(productionOrderJob);
                            }

                            db.SaveChanges();
                        }
                    }
                }
                catch(Exception ex)
                {
                    _dialogService.ShowMessage("CheckIsCompleted:\r\n" + ex.ToString());
                }
                
            },JobServiceMethod.CheckIsCompleted, jobId);
        }


        /// <summary>
        /// Recalculates the operation's RealTime, produced quantity and rejected quantity from all
        /// of its finished-job rows, so repeated calls give the same totals. If the operation row
        /// is missing, the method returns without doing anything.
        /// </summary>
        public void UpdateOrderOperation(int orderOperationId, bool isCompleted)
        {
            Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var orderJobs = db.ProductionOrderJobs.Where(x => x.OrderOperation.Id == orderOperationId).ToList();
                    var productionOrderOperation = db.ProductionOrderOperations.FirstOrDefault(x => x.Id == orderOperationId);

                    if (productionOrderOperation == null)
                        return;

                    decimal uomConvert = 1;

                    // The unit is matched with case taken into account. Any unit other than "s" or
                    // "min" gives a factor of 1, which leaves the hours unchanged.
                    switch (productionOrderOperation.UoM)
                    {
                        case "rgb":
                            {
                                uomConvert = 1;
                                break;
                            }
                        case "s":
                            {
                                uomConvert = 3600;
                                break;
                            }
                        case "min":
                            {
                                uomConvert = 60;
                                break;
                            }
                        default:
                            {
                                uomConvert = 1;
                                break;
                            }
                    }


                    // Each job's hours are cut to two decimals, not rounded, and then scaled.
                    // Example: jobs with 1.239 h and 0.5 h under "min" give (1.23 + 0.50) * 60 =
                    // 103.8. No jobs give zero totals.
                    var realTime = orderJobs.Sum(x => (Math.Truncate(100 * x.WorkHours) / 100) * uomConvert);
                    var qtyMaked = orderJobs.Sum(x => x.QTYMaked);
                    var qtyRotten = orderJobs.Sum(x => x.QTYRotten);


                    productionOrderOperation.RealTime = realTime;
                    productionOrderOperation.QTYProduced = qtyMaked.GetValueOrDefault();
                    productionOrderOperation.QTYRejected = qtyRotten.GetValueOrDefault();
                    // An operation already Modified or Completed keeps its status. Otherwise it
                    // becomes Completed when isCompleted is true and InProcess when it is false,
                    // so a paused job never moves a completed operation back.
                    if (productionOrderOperation.OperationStatus != (int)OperationStatus.Modified && productionOrderOperation.OperationStatus != (int)OperationStatus.Completed)
                    {
                        if (isCompleted)
                        {
                            productionOrderOperation.OperationStatus = (int)OperationStatus.Completed;
                        }
                        else
                        {
                            productionOrderOperation.OperationStatus = (int)OperationStatus.InProcess;
                        }
                    }

                    // The lock field is increased on every recalculation, even when the status did
                    // not change.
                    productionOrderOperation.OptimisticLockField = productionOrderOperation.OptimisticLockField + 1;
                    db.ProductionOrderOperations.AddOrUpdate(productionOrderOperation);
                    db.SaveChanges();
                }
            },JobServiceMethod.UpdateOrderOperation, orderOperationId, isCompleted);
        }

        #endregion

        #endregion

        /// <summary>
        /// Adds a started job and sets the planned job to in process with a start time. The order
        /// and the operation are moved on from their waiting states. The status checks use the
        /// caller's plannedJob snapshot, not the database, and the same plannedJob object is
        /// updated so the caller sees the new start time and status.
        /// </summary>
        public StartedJob StartPlannedJob(PlannedJob plannedJob)
        {
            return Executor.ExecuteMethod<StartedJob>(() =>
            {
                try
                {
                    ProductionOrderStartedJob sratedProductionJob;
                    using (var db = new ProductionDbContext())
                    {
                        // Start Job
                        sratedProductionJob = new ProductionOrderStartedJob()
                        {
                            DateStart = _databaseRepository.GetServerDatetime().Value,
                            PlannedJobID = plannedJob.Id,
                            MachineID = _machineCenterRepository?.SelectedMergedMachines?.Machine?.ID,
                        };
                        db.ProductionOrderStartedJobs.Add(sratedProductionJob);
                        db.SaveChanges();

                        // Update planed job StartDate & Status InProcess
                        var productionPlannedJob = db.ProductionOrderPlannedJobs.FirstOrDefault(x => x.Id == plannedJob.Id);
                        // The server clock is read a second time here, so the planned job's
                        // DateStart can differ slightly from the started job's DateStart.
                        productionPlannedJob.DateStart = _databaseRepository.GetServerDatetime();
                        productionPlannedJob.JobStatus = (int)JobStatus.InProcess;

                        db.ProductionOrderPlannedJobs.AddOrUpdate(productionPlannedJob);

                        plannedJob.DateStart = productionPlannedJob.DateStart;
                        plannedJob.JobStatus = JobStatus.InProcess;


                        // A single SaveChanges stores the planned job update. The order and
                        // operation updates below are saved separately.
                        db.SaveChanges();

                        // Update Order Status IsWaiting
                        if (plannedJob.OrderOperation.Order.OrderStatus == OrderStatus.Waiting)    //Waiting
                        {
                            var order = db.ProductionOrders
                                .FirstOrDefault(x => x.Id == plannedJob.OrderOperation.OrderId);

                            if (order != null)
                            {
                                order.OrderStatus = (int)OrderStatus.InProduction;
                                order.OptimisticLockField = order.OptimisticLockField + 1;
                            }

                            db.ProductionOrders.AddOrUpdate(order);
                            db.SaveChanges();
                        }


                        // Update Operation Status IsInQueue
                        if (plannedJob.OrderOperation.OperationStatus == OperationStatus.Waiting)
                        {
                            var productionOperationOrder = db.ProductionOrderOperations
                                .FirstOrDefault(x => x.Id == productionPlannedJob.OrderOperation.Id);

                            if (productionOperationOrder != null)
                            {
                                // An operation that is still waiting becomes InQueue, not
                                // InProcess. UpdateOrderOperation changes it later, when a
                                // finished job is recorded.
                                productionOperationOrder.OperationStatus = (int)OperationStatus.InQueue;
                                productionOperationOrder.OptimisticLockField = productionOperationOrder.OptimisticLockField + 1;
                            }

                            db.ProductionOrderOperations.AddOrUpdate(productionOperationOrder);
                            db.SaveChanges();
                        }
                    }
                    // Runs after the using block has closed, so the started job is read back fresh
                    // with its planned job and any finished job.
                    return GetStartedJobWithWithFinshedJobAndPlanedJobById(sratedProductionJob.Id); 
                }
                catch(Exception ex)
                {
                    _dialogService.ShowMessage("StartPlannedJob:\r\n" + ex.ToString());
                    return null;
                }
            },JobServiceMethod.StartPlannedJob, plannedJob);
        }

        /// <summary>
        /// Sets OperationState on each MergedMachines item passed in, using the user's active jobs
        /// on the selected order and the given operation. A machine with no matching job gets null.
        /// Items that are not MergedMachines are not changed, and a null operationId leaves every
        /// item unchanged.
        /// </summary>
        public void GetJobStatesOnMachinesInOperation(int userId, int? operationId, IEnumerable<INullViewItem> mergedMachines)
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    if (operationId.HasValue)
                    {

                        var operations = GetUserOperationListView(userId);

                        var filtredOperations = FiltrOperations(operations);

                        // Keeping only IsLastInGroup rows means each run of jobs counts once,
                        // through its newest row, whose status then decides the machine's state.
                        var operationsInrecentlyFinished = filtredOperations.Where(x => x.IsLastInGroup && (x.JobStatus == JobStatus.Paused || x.JobStatus == JobStatus.InProcess));
                        var operationsInOrder = operationsInrecentlyFinished.Where(x => x.OrderId == _oredrRepository.SelectedOrder.ID);   
                        var operationsInSelectedOperationId = operationsInOrder.Where(x => x.OperationId == operationId);        // zawęzić do wybranie operacji


                        foreach (var machine in mergedMachines)
                        {
                            var mergedMachine = machine as Machines.MergedMachines;

                            if (mergedMachine != null)
                            {


                                var operationsInMachine = operationsInSelectedOperationId.Where(x => x.MachineId == mergedMachine.Machine?.ID).ToList();

                                if (operationsInMachine.Any())
                                {
                                    // When a machine has several matching rows, the first one in
                                    // the order that GroupOperations returned decides the state.
                                    mergedMachine.OperationState = GetOperationState(operationsInMachine.FirstOrDefault().JobStatus);
                                }
                                else
                                {
                                    mergedMachine.OperationState = null;
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    _dialogService.ShowMessage("GetJobStatesOnMachinesInOperation:\r\n" + ex.ToString());
                }
                
            },JobServiceMethod.GetJobStatesOnMachinesInOperation, userId, operationId, mergedMachines);
        }

        /// <summary>
        /// Works out a colour for an operation from the user's unfinished planned job and the other
        /// workers' unfinished jobs on the same operation. If the worker or the job is missing, or
        /// on any exception, it returns Finished.
        /// </summary>
        public ColorStateOperation GetStateOperationInfo(int operationId, int userId, int planedjobId)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        var productionWorker = db.ProductionWorkers
                                .FirstOrDefault(x => x.ID == userId);

                        if (productionWorker != null)
                        {
                            // These are deferred queries, so each of the later Count, All and Any
                            // calls sends its own query to the database.
                            var planeJobs = db.ProductionOrderPlannedJobs
                                .Where(x => x.OperationID == operationId)
                                .Where(x => x.JobStatus != (int)JobStatus.Finished);


                            var plannedJob = planeJobs.FirstOrDefault(x => x.WorkerId == userId && x.Id == planedjobId);

                            // Planed Job Exist
                            if (plannedJob != null)
                            {
                                var otherPlanedJobs = planeJobs.Where(x => x.WorkerId != userId);

                                if (otherPlanedJobs != null) // We are not only workers for this operation
                                {
                                    // When no other worker's job has started, the colour follows
                                    // the user's own job: Planed gives Planed, InProcess gives
                                    // InProcess, and Paused falls through to Finished.
                                    if (otherPlanedJobs.Count() == 0 || otherPlanedJobs.All(x => x.JobStatus == (int)JobStatus.Planed))
                                    {
                                        if (plannedJob.JobStatus == (int)JobStatus.Finished)
                                        {
                                            return ColorStateOperation.Finished;
                                        }
                                        else if (plannedJob.JobStatus == (int)JobStatus.Planed)
                                        {
                                            return ColorStateOperation.Planed;
                                        }
                                        else if (plannedJob.JobStatus == (int)JobStatus.InProcess)
                                        {
                                            return ColorStateOperation.InProcess;
                                        }
                                        else
                                        {
                                            return ColorStateOperation.Finished;
                                        }
                                    }
                                    else
                                    {
                                        // Branches are tried in order. Example: the user's job
                                        // Planed with another worker Paused gives InProcess, not
                                        // Paused, because the first branch matches first. Both in
                                        // process gives InProcessInpProcess.
                                        if (plannedJob.JobStatus == (int)JobStatus.Planed &&
                                            (otherPlanedJobs.Any(x => x.JobStatus == (int)JobStatus.Paused) ||
                                             otherPlanedJobs.Any(x => x.JobStatus == (int)JobStatus.InProcess)
                                            ))
                                        {
                                            return ColorStateOperation.InProcess;
                                        }
                                        else if (otherPlanedJobs.Any(x => x.JobStatus == (int)JobStatus.Paused) )
                                        {
                                            return ColorStateOperation.Paused;
                                        }
                                        else if (plannedJob.JobStatus == (int)JobStatus.InProcess && otherPlanedJobs.Any(x => x.JobStatus == (int)JobStatus.InProcess))
                                        {
                                            return ColorStateOperation.InProcessInpProcess;
                                        }

                                        return ColorStateOperation.Finished;

                                    }
                                }
                                else
                                {
                                    return ColorStateOperation.Finished;
                                }
                            }
                            else
                            {
                                return ColorStateOperation.Finished;
                            }
                        }

                        return ColorStateOperation.Finished;

                    }
                }
                catch (Exception)
                {
                    return ColorStateOperation.Finished;
                }

            },JobServiceMethod.GetStateOperationInfo, userId, operationId, planedjobId);
        }

        /// <summary>
        /// A row that ended more than a day before the local clock is dropped only if the newest
        /// DateEnd among the rows for its planned job is also more than a day old. Rows with a null
        /// DateEnd are always kept, because comparing null gives false. The kept rows are sorted by
        /// JobStatus and then grouped.
        /// </summary>
        public ICollection<OperationListView> FiltrOperations(IEnumerable<OperationListView> operations)
        {
            return Executor.ExecuteMethod(() =>
            {
                var filteredOperations = new List<OperationListView>();

                foreach (var operation in operations)
                {
                    //FILTER OUT OLD FINISHED JOBS


                    if (operation?.DateEnd < DateTime.Now.AddDays(-1))
                    {
                        //Check if any job was finished recenlty (> 1 day) for selected PlannedJob
                        var otherJobs = operations.Where(x => x.PlannedJobId == operation.PlannedJobId);

                        // With LINQ to Objects, a null DateEnd sorts last when ordering
                        // descending, so the newest end date that is set wins. Example: rows for
                        // one planned job that ended three days ago and two hours ago are both
                        // kept.
                        var recentlyFinishedJob = otherJobs.OrderByDescending(x => x.DateEnd).FirstOrDefault();       
                        if (recentlyFinishedJob != null && recentlyFinishedJob?.DateEnd < DateTime.Now.AddDays(-1))
                        {
                            //do not add that job since it was too old, and was through multiple jobs finished
                            continue;
                        }
                    }

                    filteredOperations.Add(operation);
                }

                var filtredOperations = filteredOperations.OrderBy(x => x.JobStatus).ToList();
                var ops = GroupOperations(filtredOperations);

                return ops;

            },JobServiceMethod.FiltrOperations, operations);
        }


        /// <summary>
        /// Called directly, not through the executor. It splits each order, machine and operation's
        /// jobs, sorted by DateEnd with open jobs last, into runs. A paused job keeps the current
        /// run open, and any other status closes it. The first job only opens a run, and the
        /// closing check applies from the second job on.
        /// </summary>
        public ICollection<OperationListView> GroupOperations(IEnumerable<OperationListView> operations)
        {
            var groups = operations
                .GroupBy(j => new { j.OrderId, j.MachineId, j.OperationId })
                .ToList();

            var groupedOperation = groups.SelectMany(g => g.OrderBy(g1 => g1.DateEnd ?? DateTime.MaxValue)
                                    .Aggregate
                                        (new List<List<OperationListView>>(),                   
                                            (acc, job) =>
                                             {                                      
                                                 // Example: Paused, Paused, Finished, InProcess gives
                                                 // [P, P, F], then [I], then an empty list that the
                                                 // Where below removes.
                                                 if (!acc.Any())
                                                 {
                                                     acc.Add(new List<OperationListView>() { job });
                                                 }
                                                 else
                                                 {
                                                     var lastGroup = acc.Last();
                                                     lastGroup.Add(job);

                                                     if (job.JobStatus != JobStatus.Paused)
                                                     {                                                                                                              
                                                         acc.Add(new List<OperationListView>());   
                                                     }
                                                 }

                                                 return acc;
                                             }
                                        ))
                                        .Where(g=> g.Any())
                                        .Select((group, groupIndex) => group.Select(job => 
                                        {
                                            // The runs of all keys are flattened into one sequence
                                            // before Select, so GroupIndex counts runs across
                                            // every order, machine and operation. These
                                            // assignments run lazily each time the run is
                                            // enumerated later, and they set the same values each
                                            // time.
                                            job.GroupIndex = groupIndex;        
                                            job.IsGroupFinished = group.Any(x => x.JobStatus == JobStatus.Finished);
                                            
                                            return job;
                                        }
                                    )).ToList();


            // Runs that contain a finished job are moved behind the rest. OrderBy keeps the
            // earlier order otherwise, and IsLastInGroup marks the final job of each run.
            var result = groupedOperation.OrderBy(g => g.Any(x => x.JobStatus == JobStatus.Finished) ? 1 : 0)
                                   .SelectMany(g => g.Select((x, index) =>
                                   {
                                       x.IsLastInGroup = index == g.Count() - 1;
                                       return x;
                                   }))
                                   .ToList();




            return result;

        }
        /// <summary>
        /// Returns the machine with its machine center loaded, or null when no machine has that id.
        /// </summary>
        public Machine GetMachineById(int machineId)
        {
            return Executor.ExecuteMethod<Machine>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var result = db.ProductionMachines
                        .Include(z => z.MachineCenter)
                        .FirstOrDefault(x => x.ID == machineId);

                    if (result == null)
                        return null;

                    var machine = MachineMapper.ToMachine(result);

                    return machine;
                }
            },JobServiceMethod.GetMachineById, machineId);
        }

        /// <summary>
        /// Loads the started job with its finished job's order, operation and machine, and its
        /// planned job's order, so the mapper can fill both branches. A newly started job has no
        /// finished job yet.
        /// </summary>
        public StartedJob GetStartedJobWithWithFinshedJobAndPlanedJobById(int startedJobId)
        {
            return Executor.ExecuteMethod<StartedJob>(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var startedJob = db.ProductionOrderStartedJobs
                        .Include(z => z.FinishedJob)
                        .Include(z => z.FinishedJob.OrderOperation.ProductionOrder)
                        .Include(z => z.FinishedJob.OrderOperation.ProductionOperation)
                        .Include(z => z.FinishedJob.Machine)
                        .Include(y => y.PlannedJob)
                        .Include(y => y.PlannedJob.OrderOperation.ProductionOrder)
                        .FirstOrDefault(x => x.Id == startedJobId);

                    var result = OperationMapper.ToStartedJob(startedJob);
                    return result;
                }
            },JobServiceMethod.GetStartedJobWithWithFinshedJobAndPlanedJobById, startedJobId);
        }
    }




}
