/*
 * Holds the screen the operator-panel UI currently shows in SelectedView and changes it through
 * commands, direct calls and per-view back rules. The constructor gives many views a BackFunction
 * that returns the view to go to. ReturnMethod moves back by asking the current view's
 * NavigateBack for the next view. The shared FromWorkCard flag is set when documentation is opened
 * from the work card and is cleared by whichever back rule uses it. ReturnCommand is swapped to
 * BackToWorkCard for such trips, and BackToWorkCard puts ReturnMethod back. Every real change of
 * SelectedView sends a ViewChangedMessage saying whether the new view is the login view.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using Symfonia.MF.Reports.Common;
using PrilaDex.Reports.Common.AsyncCommand;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Models.DialogBox;
using DelegateCommand = Prism.Commands.DelegateCommand;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Models;
using PrilaDex.Reports.Model.Messages;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models.User;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Interfaces.Api.Navigator;
using PrilaDex.Reports.Services.Interfaces.Database;
using PrilaDex.Reports.Services.Interfaces.Keyboards;
using PrilaDex.Reports.Services.Interfaces.Navigation;
using PrilaDex.Reports.Services.Interfaces.Orders;
using PrilaDex.Reports.Services.Interfaces.Settings;
using PrilaDex.Reports.Services.Interfaces.User;
using PrilaDex.Reports.Services.Interfaces.ViewModels;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Symfonia.MF.Reports.Common.Navigation;
using PrilaDex.Manufacturing.Core;

namespace PrilaDex.Reports.Services.Services.Navigation
{
    public class NavigationService : NotifyPropertyChanged, INavigationService
    {
        private readonly IDialogService _dialogService;
        private readonly IDocumentService _documentService;
        private readonly IKeyboardServices _keyboardServices;
        private readonly ILanguageManager _languageManager;
        private readonly ISettingsService _settingsService;
        private readonly IMessenger _messenger;
        private readonly INumericKeyboardServices _numericKeyboardServices;
        private readonly IOrderRepository _orderRepository;
        private readonly IUserRepository _userRepository;
        private readonly IViews _views;
        private readonly IDatabaseRepository _databaseRepository;

        public NavigationService(IViews views,
            IKeyboardServices keyboardServices,
            INumericKeyboardServices numericKeyboardServices,
            IMessenger messenger,
            IDocumentService documentService,
            IDialogService dialogService,
            IOrderRepository orderRepository,
            ILanguageManager languageManager,
            ISettingsService settingsService,
            ICleanerService cleanerService,
            IUserRepository userRepository,
            IDatabaseRepository databaseRepository)
        {
            _views = views;
            _keyboardServices = keyboardServices;
            _numericKeyboardServices = numericKeyboardServices;
            _messenger = messenger;
            _documentService = documentService;
            _dialogService = dialogService;
            _orderRepository = orderRepository;
            _languageManager = languageManager;
            _settingsService = settingsService;
            _userRepository = userRepository;
            _databaseRepository = databaseRepository;

            // SetViewCommand goes through the private SetView(object), so a bound parameter may be
            // either a view key string or a NavigationDataTemplate.
            SetViewCommand = new AwaitableCommand(SetView, false);
            // Jumps to the order documentation list and marks the trip as coming from the work
            // card. It also swaps ReturnCommand so the next return goes to the work card, and
            // BackToWorkCard then restores ReturnMethod. Unlike GoToDocumentation, this path runs
            // no permission check.
            GoToDocumentationCommand = new AwaitableCommand(x =>
            {
                SelectedView = _views.GetOrderDocumentation;
                FromWorkCard = true;
                ReturnCommand = new AwaitableCommand(BackToWorkCard, false);

                return Task.CompletedTask;
            },
            false);

            ReturnCommand = new AwaitableCommand(ReturnMethod, false);
            HomeCommand = new AwaitableCommand(Home, false);

            // Going back from Main asks whether to log out. On Yes, Globals.SysUserLockUpdate runs
            // on the context's SqlConnection before the login view is returned. On No, Main is
            // returned, and the SelectedView setter ignores an equal value, so nothing changes and
            // no message is sent.
            _views.Main.BackFunction = (x) =>
            {
                var dialogParams = new DialogParams
                {
                    DialogButtons = DialogButtons.YesNo,
                    Text = _languageManager.CommonManager.WantLogout,
                    YesButtonText = _languageManager.CommonManager.Yes,
                    NoButtonText = _languageManager.CommonManager.No,
                };

                var result = _dialogService.ShowDialog(dialogParams);

                if (result == DialogResult.Yes)
                {
                    Globals.SysUserLockUpdate((SqlConnection)_databaseRepository.GetDbContext().Database.Connection, 0, IntegrationService.AppSysLockId, null, IntegrationService.HMIProcessId);
                    return _views.Login;
                }
                else
                {
                    return _views.Main;
                }
            };

            // The back rule for the issue view depends on the view model's state. In
            // EnteringQuantity it runs ChangeDeliveriesCommand, and in MaterialsMenu it runs
            // InventoryButtonCommand; both stay on the same view. Only in any other state does it
            // leave through BomReturn.
            _views.InventoryIssue.BackFunction = x =>
            {
                var inventoryIssueViewModel = ServiceLocator.Current.GetInstance<IInventoryIssueViewModel>();

                if (inventoryIssueViewModel.InventoryIssueViewState == InventoryIssueViewState.EnteringQuantity)
                {
                    inventoryIssueViewModel.ChangeDeliveriesCommand.Execute(null);
                    return _views.InventoryIssue;
                }
                if (inventoryIssueViewModel.InventoryIssueViewState == InventoryIssueViewState.MaterialsMenu)
                {
                    inventoryIssueViewModel.InventoryButtonCommand.Execute(null);
                    return _views.InventoryIssue;
                }

                return BomReturn();
            };

            _views.InventoryIncome.BackFunction = x =>
            {
                return BomReturn();
            };

            _views.InventoryIncomeCorrection.BackFunction = x =>
            {
                return BomReturn();
            };

            _views.IssueCorrection.BackFunction = x => BomReturn();

            // Removes the extra top-bar button before leaving the BOM view. It then returns to the
            // work card, clearing FromWorkCard, if the trip started there; otherwise it returns to
            // Main.
            _views.GetOrderBom.BackFunction = x =>
            {
                ServiceLocator.Current.GetInstance<IPmfViewRegistry>().ExtraButtonOnTopBar = null;
                if (FromWorkCard)
                {
                    FromWorkCard = false;

                    return _views.WorkCard;
                }

                return _views.Main;
            };

            _views.BomTable.BackFunction = x =>
            {
                return BomReturn();
            };

            // cleanerService is used only inside this lambda and is not kept in a field. Leaving
            // the summary clears the selected operation and returns to the work card.
            _views.Summary.BackFunction = x =>
            {
                cleanerService.CleanSelectedOperation();
                return _views.WorkCard;
            };

            // The Lot check comes first, so lot documentation always returns to the income view
            // and leaves FromWorkCard untouched. Other documentation returns to the work card
            // once, clearing the flag, or otherwise to the order documentation list.
            _views.Documentation.BackFunction = x =>
            {
                if (_documentService.GetDocumentationFor == GetDocumentationFor.Lot)
                {
                    return _views.InventoryIncome;
                }

                if (FromWorkCard)
                {
                    FromWorkCard = false;

                    return _views.WorkCard;
                }

                return _views.GetOrderDocumentation;
            };

            // _selectedView is still null here, so this first assignment goes through and sends a
            // ViewChangedMessage with IsLogin true. That is why _messenger must be set above
            // before this line.
            SelectedView = _views.Login;
        }

        private AwaitableCommand _setViewCommand;
        public AwaitableCommand SetViewCommand
        {
            get { return _setViewCommand; }
            set
            {
                _setViewCommand = value;
                OnPropertyChanged(nameof(SetViewCommand));
            }
        }
        public DelegateCommand SecondSetViewCommand { get; set; }

        public AwaitableCommand GoToDocumentationCommand { get; set; }


        private AwaitableCommand _homeCommand;
        public AwaitableCommand HomeCommand
        {
            get { return _homeCommand; }
            set
            {
                _homeCommand = value;
                OnPropertyChanged(nameof(HomeCommand));
            }
        }


        private AwaitableCommand _returnCommand;
        public AwaitableCommand ReturnCommand
        {
            get { return _returnCommand; }
            set
            {
                _returnCommand = value;
                OnPropertyChanged(nameof(ReturnCommand));
            }
        }

        private NavigationDataTemplate _selectedView;
        /// <summary>
        /// A null value, or a value Equals the current one, is ignored with no property change and
        /// no message. Returning the current view from a back rule is therefore a no-op.
        /// </summary>
        public NavigationDataTemplate SelectedView
        {
            get { return _selectedView; }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (SelectedView != null && SelectedView.Equals(value))
                {
                    return;
                }

                _selectedView = value;
                OnPropertyChanged(nameof(SelectedView));
                // Compared after the assignment, so IsLogin describes the view just entered.
                _messenger.Send(new ViewChangedMessage(SelectedView == _views.Login));
            }
        }


        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Set only by GoToDocumentationCommand here. It is cleared by BomReturn and by the back
        /// rules of the BOM and documentation views that use it.
        /// </summary>
        public bool FromWorkCard { get; set; }

        /// <summary>
        /// Shows the work card and resets ReturnCommand to the normal ReturnMethod, undoing the
        /// swap made when documentation was opened from the work card.
        /// </summary>
        public Task BackToWorkCard()
        {
            SetView(_views.WorkCard);
            ReturnCommand = new AwaitableCommand(ReturnMethod, false);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Shared exit for the inventory and BOM table views: it goes to the work card when the
        /// trip started there, clearing the flag, and to the order BOM view otherwise.
        /// </summary>
        public NavigationDataTemplate BomReturn()
        {
            if (FromWorkCard)
            {
                FromWorkCard = false;

                return _views.WorkCard;
            }
            else
            {
                return _views.GetOrderBom;
            }
        }

        /// <summary>
        /// The documentation kind is stored on the document service first, so DoesDocumentExists
        /// and the Documentation back rule both see it. It stays changed even when a check below
        /// returns early.
        /// </summary>
        public void GoToDocumentation(GetDocumentationFor getDocumentationFor, bool fromWorkCard)
        {
            _documentService.GetDocumentationFor = getDocumentationFor;

            switch (getDocumentationFor)
            {
                case GetDocumentationFor.Operation:
                    // Operation documentation needs the AttachmentsOperations permission and a
                    // selected operation. Without a selection, an Ok message that fades after 2
                    // seconds is shown and navigation stops.
                    if (!_userRepository.IsPermitted<bool>(c => c.AttachmentsOperations, true)) return;

                    if (_orderRepository.SelectedOperation == null)
                    {
                        var dialogParams = new DialogParams
                        {
                            Text = _languageManager.CommonManager.NoOperationSelected ?? "",
                            Technology = Technology.VirtualKeyboard,
                            DialogButtons = DialogButtons.Ok,
                            FadeOptions = new FadeOptions
                            {
                                FadeTime = 2
                            },
                            YesButtonText = "Ok"
                        };

                        _dialogService.ShowMessage(dialogParams);
                        return;
                    }
                    break;
                case GetDocumentationFor.Order:
                    if (!_userRepository.IsPermitted<bool>(c => c.AttachmentsOrder, true)) return;
                    break;
                // Lot documentation and any unlisted kind run no permission check.
                case GetDocumentationFor.Lot:
                    break;
                case GetDocumentationFor.ProductionTechnology:
                    if (!_userRepository.IsPermitted<bool>(c => c.AttachmentsTechnologyCard, true)) return;
                    break;
                default:
                    break;
            }

            if (_documentService.DoesDocumentExists())
            {
                SelectedView = _views.Documentation;

                // fromWorkCard only swaps ReturnCommand and does not set FromWorkCard, so the
                // Documentation back rule still returns to the order documentation list unless the
                // kind is Lot.
                if (fromWorkCard)
                {
                    ReturnCommand = new AwaitableCommand(BackToWorkCard, false);
                }
            }
            else
            {
                _dialogService.ShowMessage(_languageManager.CommonManager.DocumentsNotFound);
            }
        }

        /// <summary>
        /// Resolves a string through _views.GetByKey and passes it on. A NavigationDataTemplate is
        /// passed as is, and a parameter of any other type does nothing.
        /// </summary>
        private async Task SetView(object param)
        {
            if (param is string key)
            {
                var view = _views.GetByKey(key);
                await SetView(view).ConfigureAwait(true);
            }
            else if (param is NavigationDataTemplate viewModel)
            {
                await SetView(viewModel).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The focus message and the keyboard close run even when the assignment was ignored, and
        /// the close receives whatever SelectedView now is.
        /// </summary>
        public Task SetView(NavigationDataTemplate dataTemplate)
        {
            SelectedView = dataTemplate;

            _messenger.Send(new SetFocusMessage());
            _numericKeyboardServices.CloseNumericKeyboardCommand.Execute(SelectedView);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Fills a grid of options and shows the shared selection view. When waitForResult is true,
        /// it polls until the view model turns IsActive off and returns its Result cast to T. For
        /// example, a WXGA setting forces 4 rows by 6 columns; XGA forces 4 rows but keeps the
        /// caller's Columns; other resolutions, or calculateColumnsRowsFromResolution set to false,
        /// keep the caller's values.
        /// </summary>
        public async Task<T> ShowSelectionView<T>(SelectionParam selectionParam, bool waitForResult = true, bool calculateColumnsRowsFromResolution = true) where T : class
        {
            if (calculateColumnsRowsFromResolution)
            {
                switch (_settingsService.GetSettingResolution())
                {
                    case Resolution.WXGA:
                        selectionParam.Rows = 4;
                        selectionParam.Columns = 6;
                        break;
                    case Resolution.XGA:
                        selectionParam.Rows = 4;

                        break;
                    default:
                        break;
                }
            }

            // The selection view's back rule is replaced by the caller's ReturnFunc each time, so
            // the latest caller decides where back goes.
            _views.SelectionView.BackFunction = selectionParam.ReturnFunc;

            var model = ServiceLocator.Current.GetInstance<ISelectionViewModel>();
            model.ButtonTemplate = selectionParam.SelectionButtonTemplate;
            model.Columns = selectionParam.Columns;
            model.Rows = selectionParam.Rows;
            model.FirstColumn = selectionParam.FirstColumn;
            model.FirstColumnControlTemplate = selectionParam.FirstColumnItemTemplate;
            model.ItemsSource = selectionParam.ItemSource;
            model.ReturnFunc = selectionParam.ReturnFunc;
            model.IsActive = true;
            // Result is cleared before showing, so a result left from an earlier selection can't
            // be returned.
            model.Result = null;

            // When the selection view is already shown, the assignment below is ignored as equal.
            // LoadedCommand is run directly instead, so the new settings are applied.
            if (SelectedView == _views.SelectionView)
            {
                await model.LoadedCommand?.ExecuteAsync(null);
            }

            SelectedView = _views.SelectionView;
            // Checks every 200 ms. With waitForResult false, the method returns at once with null,
            // because Result was just cleared.
            if (waitForResult)
            {
                while (model.IsActive)
                {
                    await Task.Delay(200);
                }
            }

            return model.Result == null ? null : (T)model.Result;
        }


        /// <summary>
        /// Does nothing while on Main or Login, or while a dialog is open. Otherwise it shows Main,
        /// closes both keyboards and requests focus.
        /// </summary>
        public async Task Home()
        {
            if (SelectedView == _views.Main || _dialogService.IsDialogOpen || SelectedView == _views.Login)
            {
                return;
            }

            SelectedView = _views.Main;
            _keyboardServices.CloseKeyboard(null);
            await _numericKeyboardServices.Close().ConfigureAwait(false);
            _messenger.Send(new SetFocusMessage());
        }


        /// <summary>
        /// Ignored while a dialog is open or on the login view. A LoginViewException thrown by
        /// NavigateBack is caught, and the view stays as it was.
        /// </summary>
        public Task ReturnMethod(object param)
        {
            try
            {
                if (_dialogService.IsDialogOpen)
                {
                    return Task.CompletedTask;
                }
                else
                {
                    if (SelectedView != _views.Login)
                    {
                        SelectedView = SelectedView.NavigateBack();
                    }
                }
            }
            catch (LoginViewException)
            {

            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Sent on every real view change; IsLogin is true only when the new view is the login view.
    /// </summary>
    public class ViewChangedMessage
    {
        public ViewChangedMessage(bool isLogin)
        {
            IsLogin = isLogin;
        }

        public bool IsLogin { get; set; }
    }
}
