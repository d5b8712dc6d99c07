/*
 * Starts, tracks and finishes a production job for the user, order, operation and machine
 * currently selected in the injected repositories. TryStartOperation is the entry point for
 * starting. It resumes the user's own in-progress job, or, after confirmation, works alongside
 * another worker's job, or starts a job planned for this user, or else creates and starts a new
 * one. On most of these paths it then marks the order and operation as begun through
 * ChangeStateOrder and ChangeStateOperation. StopOperation can first check the good quantity
 * against the order's planned quantity, using GetMakedQuantity and
 * CompareGoodQuantityWithPlannedQuantity, before recording the finished job. Every database read
 * here opens its own short-lived ProductionDbContext.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.Operation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using Symfonia.MF.Reports.Models.LanguageManager;
using DevExpress.Xpf.Editors.Helpers;
using Symfonia.MF.Reports.Common.Language;


namespace PrilaDex.Reports.Services.Services
{
    /// <summary>
    /// Keeps no selection state of its own. The current user, order, operation and machine are read
    /// from the repositories on each call, so results follow whatever is selected at that moment.
    /// </summary>
    public class ReportServices : IReportServices
    {
        private readonly IUserRepository _userRepository;
        private readonly ISettingsService _settingsService;
        private readonly IOrderRepository _orderRepository;
        private readonly IDialogService _dialogService;
        private readonly IMachineCenterRepository _machineCenterRepository;
        private readonly IJobService _jobService;
        /// <summary>
        /// Each method below hands its body to this executor with a ReportServicesMethod tag and
        /// its arguments, and returns whatever the executor returns.
        /// </summary>
        public MethodExecutor<ReportServicesMethod> Executor { get; } = new MethodExecutor<ReportServicesMethod>();
        private readonly ILanguageManager _languageManager;

        public ReportServices(IUserRepository userRepository, ILanguageManager languageManager, ISettingsService settingsService, IOrderRepository orderRepository, IDialogService dialogService, IMachineCenterRepository machineCenterRepository, IJobService jobService)
        {
            _userRepository = userRepository;
            _languageManager = languageManager;
            _settingsService = settingsService;
            _orderRepository = orderRepository;
            _dialogService = dialogService;
            _machineCenterRepository = machineCenterRepository;
            _jobService = jobService;

        }

        /// <summary>
        /// Metoda rozpoczyna dane zadanie
        /// </summary>
        public StartedJob TryStartOperation()
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    // The current user's own in-progress job on the selected operation and machine
                    // is checked first, so resuming work never triggers the other-worker prompt or
                    // creates a second job.
                    var operationIsPlanedForUser = HasUserStartTheOperation();
                    if (operationIsPlanedForUser != null)
                    {
                        var startedJob = _jobService.GetStartedJobForUser(operationIsPlanedForUser.Id);
                        // The started job found for the planned job's id is reloaded by id through
                        // GetStartedJobWithWithFinshedJobAndPlanedJobById, and that reloaded
                        // object is what the caller gets.
                        var result = _jobService.GetStartedJobWithWithFinshedJobAndPlanedJobById(startedJob.Id);
                        // Sets the Selected state only on the returned object; nothing in this
                        // method saves it.
                        result.PlannedJob.OrderOperation.OperationState = OperationState.Selected;

                        // A missing selection passes 0. Both helpers change only rows still at
                        // status 0, so an order or operation that was already begun is left as it
                        // is.
                        ChangeStateOrder(_orderRepository.SelectedOperation?.OrderId ?? 0);
                        ChangeStateOperation(_orderRepository.SelectedOperation?.ID ?? 0);

                        return result;
                    }

                    // Reached only when the user has no job in progress here. A job in progress by
                    // another worker on the same operation and machine needs the user's
                    // confirmation before continuing.
                    var otherUserStartOperation = HasOtherUserStartTheOperation();
                    if (otherUserStartOperation != null)
                    {
                        //rozpoczynam operacje
                        var result = _dialogService.ShowDialog(
                            new DialogParams
                            {
                                Text = _languageManager.CommonManager.TheOperationWasStartedByAnotherEmployeeDoYouWantToContinue ?? "",
                                DialogButtons = DialogButtons.YesNo
                            });

                        // Answering No returns null, and no job is started.
                        if (result == DialogResult.No) return null;


                        // If the user also has a planned job, that job is started. If starting it
                        // returns null, control falls through to the general checks further down.
                        var plannedOperation = IsOperationPlannedForCurrentUser();
                        if (plannedOperation != null)
                        {
                            var plannedJobBasedOnPlannedOperation = _jobService.StartPlannedJob(plannedOperation);
                            if (plannedJobBasedOnPlannedOperation != null)
                            {
                                plannedJobBasedOnPlannedOperation.PlannedJob.OrderOperation.OperationState = OperationState.Selected;
                                return plannedJobBasedOnPlannedOperation;
                            }
                        }
                        else
                        {
                            // With nothing planned for the user, a planned job is created for the
                            // selected machine centre and machine and started at once. Either of
                            // these may be null when nothing is selected.
                            var plannedJob = _jobService.CreatePlannedJob(_machineCenterRepository?.SelectedMergedMachines?.MachineCenter, _machineCenterRepository?.SelectedMergedMachines?.Machine);
                            var startedJob = _jobService.StartPlannedJob(plannedJob);
                            ChangeStateOrder(_orderRepository.SelectedOperation?.OrderId ?? 0);
                            ChangeStateOperation(_orderRepository.SelectedOperation?.ID ?? 0);
                            return startedJob;
                        }

                    }

                    // This is the normal path when nobody has a job in progress here: a job
                    // already planned for this user on the selected operation and machine is
                    // preferred.
                    var planOperation = IsOperationPlannedForCurrentUser();

                    if (null != planOperation)
                    {

                        //rozpoczynam operacje
                        var startedJob = _jobService.StartPlannedJob(planOperation);

                        // A null from StartPlannedJob skips to the final return of null.
                        if (null != startedJob)
                        {

                            var result = _jobService.GetStartedJobWithWithFinshedJobAndPlanedJobById(startedJob.Id);
                            result.PlannedJob.OrderOperation.OperationState = OperationState.Selected;

                            ChangeStateOrder(_orderRepository.SelectedOperation?.OrderId ?? 0);
                            ChangeStateOperation(_orderRepository.SelectedOperation?.ID ?? 0);
                            return result;
                        }
                    }
                    else
                    {
                        // This is the fallback when nothing is planned. An ad-hoc planned job is
                        // created and started, and its result is returned without the reload done
                        // in the branch above.
                        var plannedJob = _jobService.CreatePlannedJob(_machineCenterRepository?.SelectedMergedMachines?.MachineCenter, _machineCenterRepository?.SelectedMergedMachines?.Machine);
                        var startedJob = _jobService.StartPlannedJob(plannedJob);
                        ChangeStateOrder(_orderRepository.SelectedOperation?.OrderId ?? 0);
                        ChangeStateOperation(_orderRepository.SelectedOperation?.ID ?? 0);
                        return startedJob;
                    }
                }
                catch (Exception e)
                {
                    // Any exception in the steps above is shown to the user as its full text, and
                    // the method then returns null.
                    _dialogService.ShowMessage(e.ToString() ?? "");
                }

                return null;


            }, ReportServicesMethod.StartOperation);

        }

        /// <summary>
        /// Zmiana statusu operacji
        /// </summary>
        /// <param name="orderOperationId">Id rekordu operacji w tabeli operacji</param>
        public void ChangeStateOperation(int orderOperationId)
        {

            Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    var operation = context.ProductionOrderOperations.FirstOrDefault(x => x.Id == orderOperationId);

                    if (operation != null)
                    {

                        // Only a status of 0 is advanced, to 1. Any other status, or no matching
                        // row, leaves the database untouched, so repeated calls have no further
                        // effect.
                        if (operation.OperationStatus == 0)
                        {
                            operation.OperationStatus = 1;
                            context.ProductionOrderOperations.AddOrUpdate(operation);
                            context.SaveChanges();
                        }
                    }
                }



            }, ReportServicesMethod.ChangeStateOperation, orderOperationId);

        }

        /// <summary>
        /// Zmiana statusu zlecenia
        /// </summary>
        /// <param name="orderId">Id rekordu zlecenia w tabeli zleceń</param>
        public void ChangeStateOrder(int orderId)
        {

            Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    var order = context.ProductionOrders.FirstOrDefault(x => x.Id == orderId);

                    if (order != null)
                    {
                        // This follows the same pattern as ChangeStateOperation, except that an
                        // order at status 0 moves to 10.
                        if (order.OrderStatus == 0)
                        {
                            order.OrderStatus = 10;
                            context.ProductionOrders.AddOrUpdate(order);
                            context.SaveChanges();
                        }
                    }
                }
            }, ReportServicesMethod.ChangeStateOrder, orderId);


        }

        /// <summary>
        /// Metoda sprawdzająca czy operacja jest zaplanowana dla aktualnie zalogowanego użytkownika
        /// </summary>
        public PlannedJob IsOperationPlannedForCurrentUser()
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    // A missing operation selection becomes 0, while a missing machine selection
                    // stays null.
                    var _selectedOperationID = _orderRepository.SelectedOperation?.ID ?? 0;
                    var _selectedMergedMachinesID = _machineCenterRepository?.SelectedMergedMachines?.Machine?.ID;
                    // Finds the first planned job whose JobStatus is Started for the selected
                    // operation, current user and machine. Its order operation and production
                    // order are loaded with it via Include.
                    var plannedJobResult = context.ProductionOrderPlannedJobs.Include(z => z.OrderOperation.ProductionOrder).FirstOrDefault(x =>
                        x.OperationID == _selectedOperationID &&
                        x.WorkerId == _userRepository.SelectedUser.ID &&
                        x.JobStatus == (int)JobStatus.Started &&
                        x.MachineID == _selectedMergedMachinesID);

                    var plannedJob = OperationMapper.ToPlannedJob(plannedJobResult);

                    return plannedJob;
                }




            }, ReportServicesMethod.OperationPlannedForCurrentUser);
        }

        /// <summary>
        /// Metoda sprawdza czy inny użytkownik uruchomił operację
        /// </summary>
        public PlannedJob HasOtherUserStartTheOperation() =>
            Executor.ExecuteMethod(() =>
        {
            using (var context = new ProductionDbContext())
            {
                var machineId = _machineCenterRepository?.SelectedMergedMachines?.Machine?.ID;
                // Without a selected machine, only jobs that have no machine are considered;
                // otherwise only jobs on that machine.
                if (!machineId.HasValue)
                {
                    // Another worker's job is any job in progress on the selected operation under
                    // a worker id different from the current user's; the first match is mapped and
                    // returned.
                    var plannedJobWithoutMachine = context.ProductionOrderPlannedJobs.Where(x =>
                        x.OrderOperation.Id == _orderRepository.SelectedOperation.ID &&
                        x.JobStatus == (int)JobStatus.InProgress &&
                        x.WorkerId != _userRepository.SelectedUser.ID &&
                        x.MachineID == null).FirstOrDefault();
                    return OperationMapper.ToPlannedJob(plannedJobWithoutMachine);
                }

                var plannedJobOnMachine = context.ProductionOrderPlannedJobs.Where(x =>
                    x.OrderOperation.Id == _orderRepository.SelectedOperation.ID &&
                    x.JobStatus == (int)JobStatus.InProgress &&
                    x.WorkerId != _userRepository.SelectedUser.ID &&
                    x.MachineID == machineId).FirstOrDefault();
                return OperationMapper.ToPlannedJob(plannedJobOnMachine);
            }


        }, ReportServicesMethod.HasOtherUserStartTheTheJob);

        /// <summary>
        /// Metoda Sprawdza czy użytkownik rozpoczął operację
        /// </summary>
        public PlannedJob HasUserStartTheOperation()
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    // All planned jobs of the selected operation are read into memory first. The
                    // filter below therefore runs in C#, where a null selected machine id matches
                    // rows whose MachineID is null.
                    var PlannedJob = (from pj in context.ProductionOrderPlannedJobs where pj.OperationID == _orderRepository.SelectedOperation.ID select pj).ToList();
                    var PlannedJob2 = PlannedJob.FirstOrDefault(x =>
                        x.JobStatus == (int)JobStatus.InProgress && x.WorkerId == _userRepository.SelectedUser.ID &&
                        x.MachineID == _machineCenterRepository?.SelectedMergedMachines?.Machine?.ID);
                    var PlannedJob3 = OperationMapper.ToPlannedJob(PlannedJob2);
                    return PlannedJob3;
                }



            }, ReportServicesMethod.HasUserStartTheJob);
        }

        /// <summary>
        /// Metoda zwraca numer dokumentu zlecenia dla ostatnio rozpoczętego zadania użytkownika
        /// </summary>
        public string GetLastUserOrderNumberForJob()
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    // Joins the worker's started jobs to their planned job, operation and order.
                    // It returns the order's DocNumber for the started job with the highest ID,
                    // and the worker id is passed as an SQL parameter.
                    var docNumber = context.Database.SqlQuery<string>(@"SELECT TOP (1)
                                                                                     [Project1].[DocNumber] AS[DocNumber]
                                                                                     FROM(SELECT
                                                                                         [Extent1].[ID] AS[ID],
                                                                                         [Extent4].[DocNumber] AS[DocNumber]
                                                                                     FROM[MF].[ProductionOrderStartedJob] AS[Extent1]
                                                                                     INNER JOIN[MF].[ProductionOrderPlannedJob] AS[Extent2] ON[Extent1].[PlannedJobID] = [Extent2].[Id]
                                                                                     INNER JOIN[MF].[ProductionOrderOperation] AS[Extent3] ON[Extent2].[OperationID] = [Extent3].[ID]
                                                                                     INNER JOIN[MF].[ProductionOrder] AS[Extent4] ON[Extent3].[OrderID] = [Extent4].[ID]
                                                                                     WHERE[Extent2].[WorkerID] = @workerId
                                                                                         )  AS[Project1]
                                                                                     ORDER BY[Project1].[ID] DESC ", new SqlParameter("@workerId", _userRepository.SelectedUser.ID)).FirstOrDefault();

                    // Null, empty or whitespace-only document numbers become null, so callers need
                    // only test for null.
                    if (string.IsNullOrWhiteSpace(docNumber)) return null;

                    return docNumber;
                }
            }, ReportServicesMethod.GetLastUserOrderNumberForJob);
        }

        /// <summary>
        /// Metoda zwraca wyprodukowaną ilość na wybranej operacji
        /// </summary>
        /// <param name="orderId">Id rekordu zlecenia w tabeli zleceń</param>
        /// <param name="orderOperationId">Id rekordu operacji w tabeli operacji</param>
        public decimal GetMakedQuantity(int orderId, int orderOperationId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var context = new ProductionDbContext())
                {
                    // Loads every job record of the given order and operation, then sums them in
                    // memory.
                    var list = context.ProductionOrderJobs.Where(c => c.OrderID == orderId && c.OrderOperation.Id == orderOperationId).ToList();
                    // A null QTYMaked counts as 0, and an empty list yields 0. For example, jobs
                    // with 5, null and 3 give 8.
                    var madedQuantity = list.Aggregate((decimal)0, (a, b) => (decimal)a + b.QTYMaked.GetValueOrDefault());
                    return madedQuantity;
                }




            }, ReportServicesMethod.GetMadedQuantity, orderId, orderOperationId);

        }

        /// <summary>
        /// Metoda kończąca operację (zapis Finish Job)
        /// </summary>
        /// <param name="isCompleted">Czy operacja została zakończona</param>
        /// <param name="goodQuantity">Ilość dobrych elementów</param>
        /// <param name="qtyRotten">Ilość zbrakowanych elementów</param>
        /// <returns>Zwraca informację czy zapis rekordu Finish Job został wykonany</returns>
        public Tuple<bool, string> StopOperation(bool isCompleted, double goodQuantity, double qtyRotten)
        {
            return Executor.ExecuteMethod(() =>
            {
                // The planned-quantity check runs only when this production setting exists and its
                // value is exactly "1".
                var compareGoodQuantityWithPlannedQuantity = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersCompareGoodQuantityWithPlannedQuantity);

                if (compareGoodQuantityWithPlannedQuantity?.Value == "1")
                {
                    var madedQuantity =
                        GetMakedQuantity(_orderRepository.SelectedOrder.ID, _orderRepository.SelectedOperation.ID);

                    // A failed comparison is returned before AddFinishedJob runs, so nothing is
                    // saved.
                    var result = CompareGoodQuantityWithPlannedQuantity(goodQuantity, madedQuantity);
                    if (result.Item1 == false)
                        return result;
                }

                // Success returns true with empty text. If AddFinishedJob returns false, the
                // result is false with the localized save-error text.
                var saved = _jobService.AddFinishedJob(isCompleted, goodQuantity, qtyRotten);
                if (saved) return new Tuple<bool, string>(true, "");


                return new Tuple<bool, string>(false, _languageManager.CommonManager.SaveError);


            }, ReportServicesMethod.StopOperation, isCompleted, goodQuantity, qtyRotten);
        }
        /// <summary>
        /// Metoda porownuje wyprodukowana ilosc dobrych elementow z ilocia zaplanowana
        /// </summary>
        /// <param name="makedQuantity">ilosc wyprodukowana</param>
        public Tuple<bool, string> CompareGoodQuantityWithPlannedQuantity(double goodQuantity, decimal? makedQuantity)
        {
            return Executor.ExecuteMethod(() =>
            {
                if (_orderRepository.SelectedOrder.QTYPlanned.HasValue)
                {
                    makedQuantity = makedQuantity ?? 0;
                    // Remaining room is planned minus (new good plus already made). For example,
                    // with planned 100 and made 80, good 20 gives 0 and passes, while good 30
                    // gives -10 and fails.
                    var calculation = _orderRepository.SelectedOrder.QTYPlanned - ((decimal?)goodQuantity.TryConvertToDecimal() + makedQuantity);

                    if (calculation < 0)
                    {
                        // The message also states what was left before this entry, planned minus
                        // made, which is 20 in that example.
                        return new Tuple<bool, string>(false, _languageManager.CommonManager.TheQuantityOfTheGoodCannotExceedThePlannedQuantity + "\n" +
                                            String.Format("{0} {1}.", _languageManager.CommonManager.ItRemained, _orderRepository.SelectedOrder.QTYPlanned - makedQuantity));
                    }

                }
                else
                {
                    // An order with no planned quantity always fails the check.
                    return new Tuple<bool, string>(false, _languageManager.CommonManager.ProblemWithPickingTheOrderedQuantity ?? "");
                }

                // Reached only when a planned quantity exists and is not exceeded.
                return new Tuple<bool, string>(true, "");


            }, ReportServicesMethod.CompareGoodQuantityWithPlanedQuantity, goodQuantity, makedQuantity);

        }
    }
}
