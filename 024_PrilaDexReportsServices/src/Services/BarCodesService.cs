/*
 * Turns a scanned barcode into an action in a WPF client: logging a worker in, opening an order,
 * starting or resuming an operation on a workstation, or opening a delivery reservation.
 * CodeScanned is the entry point. It calls ReadParams to split the code into a function number and
 * length-prefixed values, then switches on that number. Anything the switch does not handle, or
 * any exception raised while handling a scan, goes to TryParseBarCodeItem and then
 * ProcessExternalAction, which look up handlers registered in ExternalActionsDictionary by the
 * code's two-character prefix. All cases read and write shared selection state in the user, order
 * and machine repositories and drive NavigationService. Every public method runs its body through
 * Executor, tagged with a BarCodesServiceMethod value.
 */
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using ILoginService = Symfonia.MF.Reports.Interface.IServices.ILoginService;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Interface.ILocator;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Controls;
using System.Windows.Input;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Interface.IDialogBox;
using PrilaDex.Reports.Services.Interfaces.Printing;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models.User;
using Symfonia.MF.Reports.Common.Constants;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Models.Mappers;
using PrilaDex.Reports.Services.Interfaces.LoadingOverlay;


namespace PrilaDex.Reports.Services.Services
{
    /// <summary>
    /// Also exposes FocusableElement and ScannedText as observable properties, so a view can bind
    /// its scan text box and let the service return keyboard focus to it after navigation.
    /// </summary>
    public class BarCodesService : ObservableObject, PrilaDex.Reports.Services.Interfaces.IBarCodesService
    {
        public IDialogService DialogService { get; }
        public INavigationService NavigationService { get; }
        /// <summary>
        /// Wraps the body of every public method here, together with a BarCodesServiceMethod tag
        /// and the call's arguments.
        /// </summary>
        public MethodExecutor<BarCodesServiceMethod> Executor { get; } = new MethodExecutor<BarCodesServiceMethod>();
        /// <summary>
        /// Keyed by the first two characters of a scanned code. Each action receives the whole
        /// code. Codes whose prefix is "01" to "09" never reach these handlers, because
        /// ProcessExternalAction returns before the lookup.
        /// </summary>
        public Dictionary<string, Action<string>> ExternalActionsDictionary { get; set; } = new Dictionary<string, Action<string>>();

        #region properties injection

        private readonly IUserRepository _userRepository;
        private readonly PrilaDex.Reports.Services.Interfaces.ICleanerService _cleanerService;
        private readonly IProductLabelPrintingService _productLabelPrintingService;
        private readonly IOrderService _orderService;
        private readonly IOrderRepository _orderRepository;
        private readonly ILanguageManager _languageManager;
        private readonly IMachineCenterRepository _machineCenterRepository;
        private readonly IJobService _jobService;
        private readonly IReportServices _reportServices;
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IViewsLocator _views;
        private readonly ILoginService _loginService;
        private readonly ILoadingOverlayService _loadingOverlayService;

        #endregion properties injection

        /// <summary>
        /// Only stores the injected services. SetFocusCommand is created here so bindings can use
        /// it as soon as the instance exists.
        /// </summary>
        public BarCodesService(IUserRepository userRepository, PrilaDex.Reports.Services.Interfaces.ICleanerService cleanerService, IDialogService dialogService, IOrderService orderService, IOrderRepository orderRepository, ILanguageManager languageManager, IMachineCenterRepository machineCenterRepository, INavigationService navigationService, IProductLabelPrintingService productLabelPrintingService, IJobService jobService, IReportServices reportServices, IDatabaseRepository databaseRepository, IViewsLocator views, ILoginService loginService, ILoadingOverlayService loadingOverlayService)
        {
            DialogService = dialogService;
            _userRepository = userRepository;
            _cleanerService = cleanerService;
            _orderService = orderService;
            _orderRepository = orderRepository;
            _languageManager = languageManager;
            _machineCenterRepository = machineCenterRepository;
            NavigationService = navigationService;
            _productLabelPrintingService = productLabelPrintingService;
            _jobService = jobService;
            _reportServices = reportServices;
            _databaseRepository = databaseRepository;
            _loadingOverlayService = loadingOverlayService;
            _views = views;
            _loginService = loginService;
            SetFocusCommand = new RelayCommand(SetFocus);
        }

        private TextBox _focusableElement;

        /// <summary>
        /// The text box that receives scanner input. It is assigned from outside. While it is null,
        /// SetFocus does nothing.
        /// </summary>
        public TextBox FocusableElement
        {
            get { return _focusableElement; }
            set
            {
                _focusableElement = value;
                OnPropertyChanged(nameof(FocusableElement));
            }
        }
        /// <summary>
        /// Called after a successful scan login and through SetFocusCommand. Focusing is best
        /// effort, so any exception is swallowed.
        /// </summary>
        public void SetFocus()
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    // Focus has to run on the UI thread, so the call is marshalled through the
                    // application dispatcher. If there is no current application or dispatcher,
                    // the call is skipped.
                    Application.Current?.Dispatcher?.Invoke(() => FocusableElement?.Focus());
                }
                catch (Exception)
                {
                    //Do nothing
                }
            }, BarCodesServiceMethod.SetFocus);
        }

        #region Zmienne scan

        String _scannedText;

        /// <summary>
        /// Holds the text typed or scanned into the bound box. CodeScanned clears it in its finally
        /// block once a non-blank scan has been processed.
        /// </summary>
        public String ScannedText
        {
            get { return _scannedText; }
            set
            {
                _scannedText = value;
                OnPropertyChanged(nameof(ScannedText));
            }
        }

        #endregion Zmienne scan

        #region komenda wpisu

        public ICommand SetFocusCommand { get; set; }

        #endregion komenda wpisu

        #region Główne oblsuga metody


        /// <summary>
        /// Validates in a fixed order and throws an Exception carrying a localized message at the
        /// first failure: no database selected, no worker with this ID, worker not active for
        /// reports, password mismatch. The first check that fails decides the message, so an
        /// unknown ID is reported as user not found even if the password is also wrong.
        /// </summary>
        public Symfonia.MF.Reports.Models.User.User GetUser(int id, string encodedPassword)
        {
            // The constant text "EncodedPassword" is handed to Executor in place of the real
            // password argument, so the password itself is not passed along with the method tag.
            return Executor.ExecuteMethod(() =>
            {
                if (_databaseRepository.SelectedDatabase != null)
                {
                    Symfonia.MF.Reports.Models.User.User user;
                    // A new context is opened for each call and disposed when the lambda ends. The
                    // returned user is a mapped model, not a tracked entity.
                    using var dbContext = new ProductionDbContext();

                    var entity = dbContext.ProductionWorkers.FirstOrDefault(x => x.ID == id);
                    user = UserMapper.ToUser(entity);

                    if (user != null)
                    {
                        if (user.ReportActive == true)
                        {
                            // Plain string equality. The scanned value must already be in the
                            // stored encoded form; nothing here encodes it.
                            if (user.ReportPasswordEncode == encodedPassword)
                            {
                                return user;
                            }
                            else
                            {
                                throw new Exception(_languageManager.CommonManager.IncorrectPassword);
                            }
                        }
                        else
                        {
                            throw new Exception(_languageManager.CommonManager.NoUserPermissionToUsePmfModule);
                        }
                    }
                    else
                    {
                        throw new Exception(_languageManager.CommonManager.NoUserFound);
                    }
                }
                else
                {
                    throw new Exception(_languageManager.CommonManager.NoDatabaseSelected);
                }
            }, BarCodesServiceMethod.GetUser, id, "EncodedPassword");
        }
        /// <summary>
        /// Expects the list produced by ReadParams for a function-1 code: index 1 is the numeric
        /// worker ID and index 2 the encoded password. parameters[1] is also read in the Executor
        /// argument list, so a list with fewer than two items throws before the body runs.
        /// </summary>
        public bool ScanLogin(List<string> parameters)
        {
            return Executor.ExecuteMethod(() => {
                // int.Parse throws on a non-numeric ID, and GetUser throws on any validation
                // failure. In CodeScanned, case "1" catches both and shows the message to the
                // user.
                var currentUser = GetUser(int.Parse(parameters[1]), parameters[2]);
                if (currentUser is not null)
                {
                    // The user is stored as selected before the login attempt, because TryLogin is
                    // given the repository's SelectedUser.
                    _userRepository.SelectedUser = currentUser;
                    FeedbackMessage feedback = null;
                    // The overlay is shown while the licence check inside TryLogin runs. The
                    // finally block closes it even if TryLogin throws.
                    _loadingOverlayService.ShowOverlay(_languageManager.LoginManager.CheckingLicence, false);
                    try
                    {
                        feedback = _loginService.TryLogin(_userRepository.SelectedUser, "", false);
                    }
                    finally
                    {
                        _loadingOverlayService.CloseOverlay();
                    }
                    // On success the main view is opened and focus goes back to the scan box, so
                    // the next scan can be read straight away. On failure the login service's own
                    // message is shown.
                    if (feedback.IsSuccess)
                    {
                        NavigationService.SelectedView = _views.Main;
                        SetFocus();
                        return true;
                    }
                    else
                    {
                        DialogService.ShowMessage(feedback.MessageToUser);
                        return false;
                    }
                }

                // Reached only when GetUser hands back null instead of throwing.
                return false;
            }, BarCodesServiceMethod.LoginUsingTheCode, parameters[1], "EncodedPassword");
        }
   
        /// <summary>
        /// Scans are ignored while a dialog is open and when the code is blank. Both early returns
        /// happen before the try/finally, so ScannedText is not cleared in those cases.
        /// </summary>
        public async Task CodeScanned(string code)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                if (DialogService.IsDialogOpen)
                {
                    return;
                }

                //Jeżeli nić nie wpisano w pole to nic nie rób
                if (String.IsNullOrWhiteSpace(code))
                {
                    return;
                }

                // The outer finally clears ScannedText after every processed scan, whichever case
                // ran and whether or not it threw.
                try
                {
                    try
                    {
                        #region parsowanie pól
                        // ReadParams drops the leading zero of the function number, so a code
                        // starting "02" gives codeType "2". This is why the cases below compare
                        // against "1", "2", "3" and "5".
                        var parameters = ReadParams(code);
                        var codeType = parameters[0];
                        #endregion parsowanie pól

                        Order order;
                        switch (codeType)
                        {
                            case "1":
                                // Login failures are caught here and shown as a message, so they
                                // do not fall through to the external-action handling in the outer
                                // catch.
                                try
                                {
                                    ScanLogin(parameters);
                                }
                                catch (Exception ex)
                                {
                                    DialogService.ShowMessage(ex.Message);
                                }

                                break;

                            #region order scanning

                            case "2":
                                // Opening an order needs a logged-in user and a view other than
                                // Login. Otherwise a dialog is shown that fades after 1.5 seconds.
                                if (_userRepository.SelectedUser == null || NavigationService.SelectedView == _views.Login)
                                {
                                    DialogService.ShowMessage(new DialogParams()
                                    {
                                        Text = $"{_languageManager.CommonManager.ToGoToTheOrderYouMustFirstLogIn}.",
                                        FadeOptions = new FadeOptions() { FadeTime = 1.5 },
                                        YesButtonText = "Ok",
                                        DialogButtons = DialogButtons.OK
                                    });
                                    break;
                                }
                                int orderId = int.Parse(parameters[1]);
                                order = _orderService.GetOrderWithAllDependencies(orderId);
                                // A missing order is checked as ID -1. When the status check
                                // returns false in Item1, the scan ends here with no further
                                // dialog from this method.
                                if (!_orderService.CheckOrderStatus(order?.ID ?? -1).Item1)
                                {
                                    break;
                                }
                                // The department permission check runs only when an order was
                                // found.
                                if (order is not null && !_userRepository.IsSelectedErpUserPermittedToOrderType(order.OrderType))
                                {
                                    DialogService.ShowMessage(new DialogParams()
                                    {
                                        Text = $"{_languageManager.CommonManager.NoDepartmentPermissionToOrder}.",
                                        FadeOptions = new FadeOptions() { FadeTime = 1.5 },
                                        YesButtonText = "Ok",
                                        DialogButtons = DialogButtons.OK
                                    });
                                }
                                else
                                {
                                    _orderRepository.SelectedOrder = order;
                                    // If the documentation or BOM view is already showing, the
                                    // service steps back first and then selects the same view
                                    // again. This way the assignment changes SelectedView away
                                    // from a different view rather than setting it to the value it
                                    // already holds. Any other view leads to the work card.
                                    if (NavigationService.SelectedView == _views.GetOrderDocumentation)
                                    {
                                        NavigationService.ReturnCommand.Execute(null);
                                        NavigationService.SelectedView = _views.GetOrderDocumentation;
                                    }
                                    else if (NavigationService.SelectedView == _views.GetOrderBom)
                                    {
                                        NavigationService.ReturnCommand.Execute(null);
                                        NavigationService.SelectedView = _views.GetOrderBom;
                                    }
                                    else
                                    {
                                        NavigationService.SelectedView = _views.WorkCard;
                                    }
                                }
                                break;

                            #endregion order scanning

                            #region making report

                            case "3":
                                // Reporting an operation needs a logged-in user, and then the
                                // OperationReporting permission, checked with false as its
                                // default.
                                if (_userRepository.SelectedUser == null || NavigationService.SelectedView == _views.Login)
                                {
                                    DialogService.ShowMessage(new DialogParams()
                                    {
                                        Text = $"{_languageManager.CommonManager.ToStartOperationYouNeedToLoginFirst}",
                                        FadeOptions = new FadeOptions() { FadeTime = 1.5 },
                                        YesButtonText = "Ok",
                                        DialogButtons = DialogButtons.OK
                                    });
                                    break;
                                }
                                if (!_userRepository.IsPermitted<bool>(permission => permission.OperationReporting, false))
                                {
                                    DialogService.ShowMessage($"{_languageManager.CommonManager.NoAuthorizationToTeportAnOperation}");
                                    break;
                                }
                                var orderOperationId = int.Parse(parameters[1]);
                                // Here the number in the code is an order-operation ID. The order
                                // is looked up through that ID, and then the same status and
                                // department checks as case "2" are applied.
                                order = _orderService.GetOrderWithAllDependenciesByOrderOperationId(orderOperationId);
                                if (!_orderService.CheckOrderStatus(order?.ID ?? -1).Item1)
                                {
                                    break;
                                }
                                if (order is not null && !_userRepository.IsSelectedErpUserPermittedToOrderType(order.OrderType))
                                {
                                    DialogService.ShowMessage(new DialogParams()
                                    {
                                        Text = $"{_languageManager.CommonManager.NoDepartmentPermissionToOrder}.",
                                        FadeOptions = new FadeOptions() { FadeTime = 1.5 },
                                        YesButtonText = "Ok",
                                        DialogButtons = DialogButtons.OK
                                    });
                                }
                                else
                                {
                                    _orderRepository.SelectedOrder = order;
                                    // Picks the scanned operation from the loaded order by its ID.
                                    // It stays null if the order has no matching operation.
                                    _orderRepository.SelectedOperation = _orderRepository.SelectedOrder.OrderOperations?.FirstOrDefault(c=>c.ID == orderOperationId);
                                    // Preselects the merged-machine entry for the operation's
                                    // machine, or clears the selection when the operation has no
                                    // machine. Later steps rely on this selection.
                                    if (_orderRepository?.SelectedOperation?.Machine != null)
                                        _machineCenterRepository.SelectedMergedMachines =
                                            _machineCenterRepository.MergedMachinesCollection?.FirstOrDefault(xx =>
                                                xx.Machine.ID == _orderRepository?.SelectedOperation?.Machine.ID);
                                    else
                                        _machineCenterRepository.SelectedMergedMachines = null;

                                    // Loads only the planned jobs for this operation that are
                                    // assigned to the current worker.
                                    _orderRepository.SelectedOrder.PlannedJobItems = _jobService.GetJobs(x =>
                                        x.OrderOperation.Id == _orderRepository.SelectedOperation.ID &&
                                        x.WorkerId == _userRepository.SelectedUser.ID);
                                    // If the user has already started this operation, the started
                                    // job is reloaded, marked InProgress and attached to the user.
                                    // The started-operation view then opens without asking about
                                    // workstations.
                                    var startedJob = _reportServices.HasUserStartTheOperation();
                                    if (startedJob != null)
                                    {
                                        var starter = _jobService.GetStartedJobForUser(startedJob.Id);
                                        if (starter != null)
                                        {
                                            starter.PlannedJob.OrderOperation.OperationState = OperationState.InProgress;
                                            _userRepository.SelectedUser.StartedJob = starter;
                                            NavigationService.HomeCommand.Execute(null);
                                            NavigationService.SetViewCommand.Execute("StartedOperationView");
                                            break;
                                        }
                                    }

                                    // Narrows the user's operation list step by step: last rows of
                                    // each group that are in progress, then the scanned order,
                                    // then the same OperationId, then machines other than the
                                    // preselected one. With no preselected machine, rows are
                                    // compared against a null machine ID.
                                    var operations = _jobService.GetUserOperationListView(_userRepository.SelectedUser.ID);

                                    var filteredOperations = _jobService.FiltrOperations(operations);

                                    var lastRows = filteredOperations.Where(x => x.IsLastInGroup && x.JobStatus == JobStatus.InProgress);

                                    var currentOrderOperations = lastRows.Where(x =>
                                        x.OrderId == _orderRepository.SelectedOrder.ID);

                                    var currentOperationContainerOperations = currentOrderOperations.Where(x =>
                                        x.OperationId == _orderRepository.SelectedOperation.OperationId);

                                    var inOtherMachines = currentOperationContainerOperations.Where(x =>
                                        x.MachineId != _machineCenterRepository?.SelectedMergedMachines?.Machine?.ID);


                                    // The operation is already running on at least one other
                                    // workstation, so the user must choose which workstation to
                                    // continue or start on.
                                    if (inOtherMachines.Any())
                                    {
                                        List<Machines.MergedMachines> mergedMachines = new List<Machines.MergedMachines>();
                                        if (_machineCenterRepository?.MergedMachinesCollection != null)
                                        {
                                            foreach (var item in _machineCenterRepository?.MergedMachinesCollection?.ToList())
                                            {
                                                mergedMachines.Add(item);
                                            }
                                        }
                                        // An extra empty entry with no Machine is added. It is
                                        // shown with the localized Lack label, so the user can
                                        // also pick "no workstation".
                                        mergedMachines?.Add(new Machines.MergedMachines());

                                        List<SelectionItem> items = new List<SelectionItem>();
                                        foreach(var machine in mergedMachines)
                                        {
                                            // Finds the in-progress row on this workstation, if
                                            // there is one, so its status can be added to the tile
                                            // label.
                                            var item = currentOperationContainerOperations.FirstOrDefault(x => x.MachineId == machine?.Machine?.ID);

                                            var name = machine.Machine != null
                                                ? "S: " + machine.Machine.Name + "\nG: " + machine.Machine.MachineCenterName
                                                : _languageManager.CommonManager.Lack;
                                            string status = string.Empty;
                                            if (item != null)
                                            {
                                                string statusName = item.JobStatus.ToString();
                                                // Localizes the status by reading a CommonManager
                                                // property named after the enum value. For example,
                                                // JobStatus.InProgress reads a property called
                                                // InProgress. If that property is missing or null,
                                                // the raw enum name is shown.
                                                var propInfo = _languageManager.CommonManager.GetType().GetProperty(statusName);
                                                string status1 = propInfo?.GetValue(_languageManager.CommonManager)?.ToString() ?? statusName;
                                                status = $"\nStatus: {status1}";
                                            }
                                            items.Add(new SelectionItem($"{name}{status}", machine));
                                        }
                                        // The choices are laid out as a grid of 5 columns by 3
                                        // rows.
                                        var selectionParams = new SelectionParam(c => _views.Main)
                                        {
                                            ItemSource = items,
                                            Columns = 5,
                                            Rows = 3
                                        };
                                        var dialogParam = new DialogParams()
                                        {
                                            Text = _languageManager.CommonManager.OperationInProgressSelectWorkstationMessage,
                                            YesButtonText = "Ok",
                                            DialogButtons = DialogButtons.OK
                                        };
                                        // Awaits the user's choice in the selection view, with
                                        // dialogParam supplying the explanatory message.
                                        var selectedMachine = await NavigationService.ShowSelectionView<Machines.MergedMachines>(
                                            selectionParams,
                                            true,
                                            false,
                                            dialogParam);

                                        // A null result, where no workstation was chosen, ends the
                                        // scan without any further navigation.
                                        if (selectedMachine is not null)
                                        {
                                            _machineCenterRepository.SelectedMergedMachines = selectedMachine;
                                            var operationWithMachine = currentOperationContainerOperations.FirstOrDefault(x => x.MachineId == selectedMachine?.Machine?.ID);

                                            // If the chosen workstation already has this operation
                                            // and it is not paused, that started job is resumed.
                                            // Otherwise a new start is attempted through
                                            // TryStartOperation.
                                            if(operationWithMachine != null && operationWithMachine.JobStatus != JobStatus.Paused)
                                            {
                                                var starter = _jobService.GetStartedJobForUser(operationWithMachine.PlannedJobId);
                                                if (starter is not null)
                                                {
                                                    starter.PlannedJob.OrderOperation.OperationState = OperationState.InProgress;
                                                    _userRepository.SelectedUser.StartedJob = starter;
                                                }
                                            }
                                            else
                                            {
                                                // A null result means the start did not happen. The
                                                // main view is shown and the scan ends there.
                                                var started = _reportServices.TryStartOperation();
                                                if (started is null)
                                                {
                                                    NavigationService.SetViewCommand
                                                        .Execute("MainView");
                                                    break;
                                                }

                                                started.PlannedJob.OrderOperation.OperationState =
                                                    OperationState.InProgress;
                                                _userRepository.SelectedUser.StartedJob = started;
                                            }

                                            // Goes home first and then opens the started-operation
                                            // view, the same order of steps used for an operation
                                            // the user had already started.
                                            NavigationService.HomeCommand.Execute(null);
                                            NavigationService.SetViewCommand.Execute("StartedOperationView");
                                            break;
                                        }
                                        break;
                                    }


                                    // No other workstation is running this operation, so the work
                                    // card opens on top of the main view.
                                    NavigationService.SetViewCommand.Execute("MainView");
                                    NavigationService.SetViewCommand.Execute("WorkCardView");
                                }

                                break;

                            #endregion making report

                            #region delivery receipt scanning

                            case "5":
                                // Delivery reservations follow the same login rule and message as
                                // opening an order.
                                if (_userRepository.SelectedUser == null || NavigationService.SelectedView == _views.Login)
                                {
                                    DialogService.ShowMessage(new DialogParams()
                                    {
                                        Text = $"{_languageManager.CommonManager.ToGoToTheOrderYouMustFirstLogIn}.",
                                        FadeOptions = new FadeOptions() { FadeTime = 1.5 },
                                        YesButtonText = "Ok",
                                        DialogButtons = DialogButtons.OK
                                    });
                                    break;
                                }
                                var deliverReservationId = int.Parse(parameters[1]);
                                ProductionDeliveryReservation deliveryReservation;

                                // The context is disposed as soon as the reservation row has been
                                // read. Only its Id and OrderId are used afterwards.
                                using (var dbContext = new ProductionDbContext())
                                {
                                    deliveryReservation = dbContext.ProductionDeliveryReservations.FirstOrDefault(x =>
                                        x.Id == deliverReservationId);
                                }

                                // An unknown reservation ID ends the scan silently, with no
                                // message.
                                if (deliveryReservation is not null)
                                {
                                    order = _orderService.GetOrderWithAllDependencies(deliveryReservation.OrderId);
                                    if (!_orderService.CheckOrderStatus(order?.ID ?? -1).Item1)
                                    {
                                        break;
                                    }
                                    _orderRepository.SelectedOrder = order;
                                    // The reservation ID is stored as the selected serial-number
                                    // ID for the view opened next, and the order behind it becomes
                                    // the selected order.
                                    _orderRepository.SelectedNumberSerialId = deliverReservationId;
                                    NavigationService.SelectedView = _views.Main;
                                    NavigationService.SelectedView = _views.SelectionOperationDCOD;
                                }

                                break;

                            #endregion delivery receipt scanning

                            // Reached for function numbers the switch does not handle. For
                            // example, "10..." gives codeType "10", whose prefix "10" is then
                            // looked up among the external actions. A code starting "04" gives
                            // "4", and its prefix "04" is rejected there.
                            default:
                                if (!TryParseBarCodeItem(code))
                                {
                                    ProcessExternalAction(code);
                                }

                                break;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from parsing or from cases "2", "3" and "5" ends here. For
                        // example, a non-numeric ID in a "02" code makes int.Parse throw, and the
                        // raw code then goes to ProcessExternalAction, where the "02" prefix is
                        // rejected. Both paths of TryParseBarCodeItem return false, so this branch
                        // always continues to ProcessExternalAction.
                        if (!TryParseBarCodeItem(code))
                        {
                            ProcessExternalAction(code);
                        }
                    }
                }
                finally
                {
                    ScannedText = string.Empty;
                }
            }, BarCodesServiceMethod.CodeScanned, code);
        }

        #endregion Główne oblsuga metody

        #region Przetwarzanie Action

        /// <summary>
        /// Runs a handler registered for the code's two-character prefix. It needs a logged-in user
        /// on a view other than Login. Codes starting "01" to "09" are skipped, so they never reach
        /// a handler.
        /// </summary>
        public void ProcessExternalAction(string code)
        {
            Executor.ExecuteMethod(() =>
            {
                if (_userRepository.SelectedUser is null || NavigationService.SelectedView == _views.Login)
                {
                    return;
                }

                string codeType;
                try
                {
                    // Substring throws for codes shorter than two characters. The catch below
                    // turns that into a plain return.
                    codeType = code.Substring(0, 2);
                    if (new[] { "01", "02", "03", "04", "05", "06", "07", "08", "09" }.Contains(codeType))
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    // A prefix with no registered handler is ignored without a message.
                    if (ExternalActionsDictionary.TryGetValue(codeType, out var action))
                    {
                        action(code);
                    }
                }
                catch (Exception ex)
                {
                    // Handler failures are shown in a message box with the localized scanner error
                    // text and the full exception details.
                    MessageBox.Show(_languageManager.CommonManager.ScannerError + ":\r\n" + ex.ToString());
                }
            }, BarCodesServiceMethod.ProcessExternalAction, code);
        }

        #endregion Przetwarzanie Action

        #region metody przetwarzania inputa
        /// <summary>
        /// Checks only two-character codes against the "01" to "09" list. Both paths return false,
        /// so callers always fall through to their next step.
        /// </summary>
        public bool TryParseBarCodeItem(string scaneedText)
        {
            return Executor.ExecuteMethod(() =>
            {
                if (scaneedText.Length == 2)
                {
                    var barcodesTypes = new List<String>() {
                        "01",
                        "02",
                        "03",
                        "04",
                        "05",
                        "06",
                        "07",
                        "08",
                        "09"
                    };
                    if (barcodesTypes.Contains(scaneedText))
                    {
                        return false;
                    }
                }
                return false;
            }, BarCodesServiceMethod.TryParseBarCodeItem, scaneedText);
        }

        /// <summary>
        /// Reads the code as a two-digit function number followed by repeated pairs: a two-digit
        /// length, then a value of exactly that many characters. For example, "020312304abcd" gives
        /// ["2", "123", "abcd"]. The function is 02, then length 03 reads "123", then length 04
        /// reads "abcd", and at index 13 the end of the text is reached.
        /// </summary>
        public List<string> ReadParams(string scannedCode)
        {
            return Executor.ExecuteMethod(() =>
            {
                var checkedResult = new List<string>();
                var start = 0;
                var length = 2;
                var paramsCount = 1;
                var next = true;
                // If the first two characters are not an integer, a localized exception is thrown.
                // A code shorter than two characters makes Substring throw first.
                next = int.TryParse(scannedCode.Substring(start, length), out int codeFunc);
                // Storing the parsed integer rather than the raw text turns "02" into "2", which
                // is the form the cases in CodeScanned match.
                checkedResult.Add(codeFunc.ToString());
                if (!next)
                {
                    throw new Exception(_languageManager.CommonManager.ScannedCodeDoesNotContainFunctionInfo);
                }

                start = length;
                // Odd passes read a length field and even passes read the value. start never
                // returns to 0 once set to 2, so the loop ends only through a break or through
                // Substring throwing when a length points past the end of the text.
                do
                {
                    if (paramsCount % 2 == 1)
                    {
                        // Stops cleanly only when start sits exactly at the end of the text. A
                        // single leftover character makes the two-character read below throw.
                        if (scannedCode.Length - 1 < start)
                        {
                            break;
                        }

                        var testParam = scannedCode.Substring(start, length);
                        var nextLength = 2;
                        next = int.TryParse(testParam, out nextLength);
                        // A non-numeric length field or a length of "00" ends parsing, and any
                        // text after it is ignored.
                        if (!next || nextLength == 0)
                        {
                            break;
                        }

                        // length is still 2 here, so this step moves start past the length field
                        // before length takes the value's size.
                        start += length;
                        length = nextLength;
                    }
                    else if (paramsCount % 2 == 0)
                    {
                        // The value is kept as text without conversion. Callers parse IDs
                        // themselves, so leading zeros survive here.
                        var param = scannedCode.Substring(start, length);
                        checkedResult.Add(param);
                        start += length;
                        length = 2;
                    }

                    paramsCount++;
                } while (start != 0);

                // Index 0 holds the function number and each later index holds one value, in the
                // order they appear in the code.
                return checkedResult;
            }, BarCodesServiceMethod.ReadParams, scannedCode);
        }

        #endregion metody przetwarzania inputa
      
    }
}
