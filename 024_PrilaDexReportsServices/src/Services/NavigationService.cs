/*
 * Keeps the current view in SelectedView and raises property-change notifications so bound UI can
 * switch views, and exposes the Set, Return, Home and documentation commands. The constructor
 * gives several views a BackFunction, which ReturnMethod reaches through NavigateBack. The
 * FromWorkCard flag is shared state: GoToDocumentationCommand sets it, and the Bom and
 * Documentation back functions and BomReturn read it and reset it. ReturnCommand is swapped at
 * runtime between ReturnMethod and BackToWorkCard. ShowSelectionView configures the selection view
 * model, shows its view and can poll until a choice is made. Each public method runs inside
 * Executor, tagged with a NavigationServiceMethod value.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using PrilaDex.Reports.Services.Interfaces.Keyboards;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Common.Navigation;
using Symfonia.MF.Reports.Interface.ILocator;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Interface.IViewModel;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
namespace PrilaDex.Reports.Services.Services;

/// <summary>
/// View set and go back service
/// </summary>
public class NavigationService : ObservableObject, Symfonia.MF.Reports.Interface.ILocator.INavigationService
{
    /// <summary>
    /// DialogService field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IDialogBox.IDialogService _dialogService;

    /// <summary>
    /// DocumentService field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IServices.IDocumentService _documentService;

    /// <summary>
    /// LanguageManager field
    /// </summary>
    private readonly Symfonia.MF.Reports.Common.Language.MainManager.ILanguageManager _languageManager;
    private readonly Symfonia.MF.Reports.Interface.IServices.ISettingsService _settingsService;

    /// <summary>
    /// NumericKeyboards field
    /// </summary>
    private readonly PrilaDex.Reports.Services.Interfaces.Keyboards.INumericKeyboardServices _numericKeyboardServices;

    /// <summary>
    /// OrderRepository field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IObsoleteRepository.IOrderRepository _orderRepository;

    /// <summary>
    /// UserRepository field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.IObsoleteRepository.IUserRepository _userRepository;

    /// <summary>
    /// Views field
    /// </summary>
    private readonly Symfonia.MF.Reports.Interface.ILocator.IViewsLocator _views;

    /// <summary>
    /// Home command field
    /// </summary>
    private System.Windows.Input.ICommand _homeCommand;

    /// <summary>
    /// Return command field
    /// </summary>
    private System.Windows.Input.ICommand _returnCommand;

    /// <summary>
    /// Selected view field
    /// </summary>
    private Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate _selectedView;

    /// <summary>
    /// Set view command field
    /// </summary>
    private System.Windows.Input.ICommand _setViewCommand;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="views">Views</param>
    /// <param name="numericKeyboardServices">NumericKeyboards</param>
    /// <param name="documentService">DocumentService</param>
    /// <param name="dialogService">DialogService</param>
    /// <param name="orderRepository">OrderRepository</param>
    /// <param name="languageManager">LanguageManager</param>
    /// <param name="settingsService">SettingsService</param>
    /// <param name="cleanerService">CleanerService</param>
    public NavigationService(Symfonia.MF.Reports.Interface.ILocator.IViewsLocator views, PrilaDex.Reports.Services.Interfaces.Keyboards.INumericKeyboardServices numericKeyboardServices, Symfonia.MF.Reports.Interface.IServices.IDocumentService documentService, Symfonia.MF.Reports.Interface.IDialogBox.IDialogService dialogService, Symfonia.MF.Reports.Interface.IObsoleteRepository.IOrderRepository orderRepository, Symfonia.MF.Reports.Common.Language.MainManager.ILanguageManager languageManager, Symfonia.MF.Reports.Interface.IServices.ISettingsService settingsService, PrilaDex.Reports.Services.Interfaces.ICleanerService cleanerService, Symfonia.MF.Reports.Interface.IObsoleteRepository.IUserRepository userRepository)
    {
        _views = views;
        _numericKeyboardServices = numericKeyboardServices;
        _documentService = documentService;
        _dialogService = dialogService;
        _orderRepository = orderRepository;
        _languageManager = languageManager;
        _settingsService = settingsService;
        _userRepository = userRepository;

        // The command takes an object, so it goes to the SetView(object) overload, which accepts
        // either a view key string or a template.
        SetViewCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand<object>(SetView);

        // Opens the order documentation view and sets FromWorkCard. It also points ReturnCommand
        // at BackToWorkCard until one of the methods that restore ReturnMethod runs.
        GoToDocumentationCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
        {
            SelectedView = _views.GetOrderDocumentation;
            FromWorkCard = true;
            ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(BackToWorkCard);
        });

        ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ReturnMethod);
        HomeCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(Home);

        // Back from Main asks for confirmation. Yes leads to Login. Any other answer returns Main,
        // which the SelectedView setter ignores because it is already selected.
        _views.Main.BackFunction = x =>
        {
            if (_dialogService.ShowDialog(new Symfonia.MF.Reports.Models.DialogBox.DialogParams()
            {
                DialogButtons = Symfonia.MF.Reports.Models.DialogBox.DialogButtons.OkCancel,
                Text = _languageManager.CommonManager.WantLogout,
                YesButtonText = _languageManager.CommonManager.Yes,
                NoButtonText = _languageManager.CommonManager.No
            }) == Symfonia.MF.Reports.Models.DialogBox.DialogResult.Yes)
            { return _views.Login; }

            return _views.Main;
        };
        // FromWorkCard is cleared as it is used, so only the first back after arriving from the
        // work card returns there. Later backs go to Main.
        _views.GetOrderBom.BackFunction = x =>
        {
            if (FromWorkCard == true)
            {
                FromWorkCard = false;
                return _views.WorkCard;
            }
            return _views.Main;
        };
        // cleanerService is a constructor parameter captured by this lambda and not kept in a
        // field. Leaving the summary clears the selected operation before returning to the work
        // card.
        _views.Summary.BackFunction = x =>
        {
            cleanerService.CleanSelectedOperation();
            return _views.WorkCard;
        };
        // Priority order: inventory documentation always returns to InventoryIncome, even when
        // FromWorkCard is set. Next comes the work card flag, which is consumed. Otherwise the
        // user goes back to the order documentation view.
        _views.Documentation.BackFunction = x =>
        {
            if (_documentService.GetDocumentationForValue() == Symfonia.MF.Reports.Models.GetDocumentationFor.Inventory)
                return _views.InventoryIncome;

            if (FromWorkCard == true)
            {
                FromWorkCard = false;
                return _views.WorkCard;
            }
            return _views.GetOrderDocumentation;
        };

        // Navigation starts at the login view.
        SelectedView = _views.Login;
    }

    /// <inheritdoc/>
    public System.Windows.Input.ICommand SetViewCommand
    {
        get => _setViewCommand;
        set
        {
            _setViewCommand = value;
            OnPropertyChanged(nameof(SetViewCommand));
        }
    }

    /// <inheritdoc/>
    public System.Windows.Input.ICommand SecondSetViewCommand { get; set; }

    /// <inheritdoc/>
    public System.Windows.Input.ICommand GoToDocumentationCommand { get; set; }

    /// <inheritdoc/>
    public System.Windows.Input.ICommand HomeCommand
    {
        get => _homeCommand;
        set
        {
            _homeCommand = value;
            OnPropertyChanged(nameof(HomeCommand));
        }
    }

    /// <inheritdoc/>
    public System.Windows.Input.ICommand ReturnCommand
    {
        get => _returnCommand;
        set
        {
            _returnCommand = value;
            OnPropertyChanged(nameof(ReturnCommand));
        }
    }

    /// <inheritdoc/>
    public Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate SelectedView
    {
        get => _selectedView;
        set
        {
            // Null and equal views are ignored, so no change notification fires. For example, Home
            // while on Main leaves everything unchanged.
            if (value == null)
                return;
            if (SelectedView != null && SelectedView.Equals(value))
                return;

            _selectedView = value;

            OnPropertyChanged(nameof(SelectedView));
        }
    }

    private string _title = string.Empty;
    public string Title
    {
        get => _title;
        set
        {
            _title = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    /// <inheritdoc/>
    public Symfonia.MF.Reports.Common.MethodExecutor<NavigationServiceMethod> Executor { get; } = new();

    /// <summary>
    /// Shared flag recording that documentation was opened from the work card. It is read once and
    /// then reset by the back logic.
    /// </summary>
    public bool FromWorkCard { get; set; } = false;

    /// <inheritdoc/>
    public void BackToWorkCard() => Executor.ExecuteMethod(() =>
    {
        // SetView's returned Task is not awaited; its body finishes synchronously. Restoring
        // ReturnMethod makes later backs follow each view's NavigateBack again.
        SetView(_views.WorkCard);
        ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ReturnMethod);
    }, NavigationServiceMethod.BackToWorkCard);
    /// <inheritdoc/>
    public void BackToGetOrderBomView() => Executor.ExecuteMethod(() =>
    {
        SetView(_views.GetOrderBom);
        ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ReturnMethod);
    }, NavigationServiceMethod.BackToWorkCard);

    /// <inheritdoc/>
    public Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate BomReturn() => Executor.ExecuteMethod(() =>
    {
        // Same flag handling as the Bom view's back function, but the fallback here is the Bom
        // view itself rather than Main.
        if (FromWorkCard == true)
        {
            FromWorkCard = false;
            return _views.WorkCard;
        }
        return _views.GetOrderBom;
    }, NavigationServiceMethod.BomReturn);

    /// <inheritdoc/>
    public void GoToDocumentation(GetDocumentationFor getDocumentationFor, bool fromWorkCard) => Executor.ExecuteMethod(() =>
    {
        // The documentation target is stored before any permission check, so it stays set even
        // when the method returns early.
        _documentService.SetGetDocumentationFor(getDocumentationFor);
        bool hasAccess;
        // Operation documentation needs both the permission and a selected operation. If no
        // operation is selected, a message fading after FadeTime 2 is shown. Order and Product
        // documentation need only their permission. Any other value, such as Inventory, skips
        // straight to the existence check.
        switch (getDocumentationFor)
        {
            case GetDocumentationFor.Operation:

                hasAccess = _userRepository.IsPermitted(c => c.AttachmentsOperations, true);
                if (!hasAccess) return;
                if (_orderRepository.SelectedOperation == null)
                {
                    _dialogService.ShowMessage(new DialogParams
                    {
                        Text = _languageManager.CommonManager.NoOperationSelected ?? "",
                        Technology = Technology.Touch,
                        DialogButtons = DialogButtons.Ok,
                        FadeOptions = new FadeOptions { FadeTime = 2 },
                        YesButtonText = "Ok"
                    });

                    return;
                }
                break;
            case GetDocumentationFor.Order:

                hasAccess = _userRepository.IsPermitted(c => c.AttachmentsOrder, true);
                if (!hasAccess) return;
                break;
            case GetDocumentationFor.Product:
                hasAccess = _userRepository.IsPermitted(c => c.AttachmentsTechnologyCard, true);
                if (!hasAccess) return;
                break;
        }
        // The documentation view opens only when a document exists. This method does not set
        // FromWorkCard; fromWorkCard only changes which method ReturnCommand calls.
        if (_documentService.DoesDocumentExists())
        {
            SelectedView = _views.Documentation;
            if (fromWorkCard)
            {
                ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(BackToWorkCard);
            }
        }
        else
        {
            _dialogService.ShowMessage(_languageManager.CommonManager.DocumentsNotFound);
        }
    },
    NavigationServiceMethod.GoToDocumentation, getDocumentationFor, fromWorkCard);

    /// <inheritdoc/>
    public async Task SetView(object param) => await Executor.ExecuteMethodAsync(async () =>
    {
        // A string is resolved through GetByKey and a template is used directly. Any other
        // parameter type, including null, does nothing.
        switch (param)
        {
            case string dataTemplateKey:
                Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate navigationDataTemplate = _views.GetByKey(dataTemplateKey);
                await SetView(navigationDataTemplate).ConfigureAwait(true);
                break;
            case Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate template:
                await SetView(template).ConfigureAwait(true);
                break;
        }
    }, NavigationServiceMethod.SetView, param);

    /// <inheritdoc/>
    public Task SetView(Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate dataTemplate) => Executor.ExecuteMethod(() =>
    {
        // Assigns through the setter, so null or already-selected templates are ignored. The
        // numeric keyboard is closed on every call, even when the view did not change.
        SelectedView = dataTemplate;
        _numericKeyboardServices.CloseNumericKeyboardCommand.Execute(SelectedView);
        return Task.CompletedTask;
    }, NavigationServiceMethod.SetView, dataTemplate);

    /// <inheritdoc/>
    public async Task<T> ShowSelectionView<T>(Symfonia.MF.Reports.Models.Utils.SelectionParam selectionParam, bool waitForResult = true, bool calculateColumnsRowsFromResolution = true, Symfonia.MF.Reports.Models.DialogBox.DialogParams onLoadMessage = null) where T : class => await Executor.ExecuteMethodAsync(async () =>
    {
        // Layout presets: at 1024x600 the grid is 4 rows by 6 columns. At 800x480 only Rows
        // becomes 4 and Columns keeps the caller's value. Other resolutions leave selectionParam
        // unchanged.
        if (calculateColumnsRowsFromResolution)
            switch (_settingsService.GetSettingResolution())
            {
                case Symfonia.MF.Reports.Models.Resolution._1024x600:
                    selectionParam.Rows = 4;
                    selectionParam.Columns = 6;
                    break;
                case Symfonia.MF.Reports.Models.Resolution._800x480:
                    selectionParam.Rows = 4;
                    break;
            }
        // Back from the selection view runs the caller's ReturnFunc.
        _views.SelectionView.BackFunction = selectionParam.ReturnFunc;

        // GetRequiredService throws if no ISelectionViewModel is registered in the default
        // container.
        ISelectionViewModel selectionViewModel = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<Symfonia.MF.Reports.Interface.IViewModel.ISelectionViewModel>();

        selectionViewModel.ButtonTemplate = selectionParam.SelectionButtonTemplate;
        selectionViewModel.Columns = selectionParam.Columns;
        selectionViewModel.Rows = selectionParam.Rows;
        selectionViewModel.FirstColumn = selectionParam.FirstColumn;
        selectionViewModel.FirstColumnControlTemplate = selectionParam.FirstColumnItemTemplate;
        selectionViewModel.ItemsSource = selectionParam.ItemSource;
        selectionViewModel.ReturnFunc = selectionParam.ReturnFunc;
        selectionViewModel.IsActive = true;
        // Clearing Result keeps a previous selection from being returned by this call.
        selectionViewModel.Result = null;

        // If the selection view is already showing, the setter below would ignore the assignment.
        // LoadedCommand is therefore run by hand so the view model reloads with the new items.
        if (SelectedView == _views.SelectionView)
        {
            selectionViewModel.LoadedCommand?.Execute(null);
        }

        SelectedView = _views.SelectionView;

        if (onLoadMessage != null)
        {
            _dialogService.ShowDialog(onLoadMessage);
        }

        // Polls every 200 ms until the view model sets IsActive to false. With waitForResult false
        // the method returns at once, normally null because Result was just cleared.
        if (waitForResult)
        {
            while (selectionViewModel.IsActive)
            {
                await Task.Delay(200);
            }
        }

        if (selectionViewModel.Result == null)
        {
            return null;
        }

        // A direct cast, so a Result of another type throws InvalidCastException rather than
        // returning null.
        return (T)selectionViewModel.Result;
    }, NavigationServiceMethod.ShowSelectionView, selectionParam, waitForResult, calculateColumnsRowsFromResolution, onLoadMessage);

    /// <inheritdoc/>
    public void Home() => Executor.ExecuteMethod(() =>
    {
        // Home is ignored while a dialog is open and on the Main and Login views. Otherwise it
        // goes to Main, closes the keyboard and restores the default return behaviour.
        if ((SelectedView != _views.Main) && (!_dialogService.IsDialogOpen) && SelectedView != _views.Login)
        {
            SelectedView = _views.Main;
            _numericKeyboardServices.Close();
            ReturnCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(ReturnMethod);
        }
    }, NavigationServiceMethod.Home);

    /// <inheritdoc/>
    public void ReturnMethod() => Executor.ExecuteMethod(() =>
    {
        // Back is blocked while a dialog is open, and Login has no previous view. A null result
        // from NavigateBack leaves the view unchanged because the setter ignores null. Any
        // exception is swallowed.
        try
        {
            if (_dialogService.IsDialogOpen)
                return;

            if (SelectedView != _views.Login)
                SelectedView = SelectedView.NavigateBack();
        }
        catch
        {
        }
    }, NavigationServiceMethod.ReturnMethod);

    /// <inheritdoc/>
    public void ShowView(Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate navigationDataTemplate) => Executor.ExecuteMethod(() =>
    {
        if (navigationDataTemplate != null)
        {
            // Records the current view as the target's PreviousTemplate before switching, then
            // switches through SetViewCommand, so the async SetView(object) path runs. A null
            // template does nothing.
            navigationDataTemplate.PreviousTemplate = SelectedView;
            SetViewCommand.Execute(navigationDataTemplate);
        }
    }, NavigationServiceMethod.ShowView, navigationDataTemplate);
}
