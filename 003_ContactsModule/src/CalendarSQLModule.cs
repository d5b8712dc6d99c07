/*
 * Sets up the calendar part of the application as a Prism module. Initialize registers calendar
 * services, repositories and views in the Unity container, registers named toolbar command
 * plugins, adds a navigation entry and a collapsed File menu item, installs a custom scheduler
 * localizer and subscribes to login events. Calendar access rests on _canNavigateToCalendar: the
 * logon handler sets it from the module permission check and the logoff handler clears it, and
 * each raises CanExecuteChanged. On logon the module also keeps one named global calendar
 * instance, hooks reminders to its control and adds it to the status bar. Activity searches all
 * pass through OpenSearchActivity, which builds a result view, can show the filter dialog first,
 * and opens the result as a new view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contacts.ApplicationLayer.ApplicationServices;
using Contacts.ApplicationLayer.DevexExtensionHooks;
using Contacts.ApplicationLayer.Managers;
using Contacts.ApplicationLayer.ViewModels.Calendar;
using Contacts.BusinessLayer.DTOs;
using Contacts.BusinessLayer.Model;
using Contacts.DAL.Repositories;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.Commands;
using Contacts.Interfaces.DTO;
using Contacts.Interfaces.Managers;
using Contacts.Interfaces.Repositories;
using Contacts.Interfaces.ViewsInterfaces;
using Contacts.ViewLayer.Calandar;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduler.Reporting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Localization;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Navigation.Interfaces.Events;
using PrilaDex.OnlineLicencing.Interfaces.Services;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;

namespace Contacts.Module
{
    /// <summary>
    /// Prism loads this module only after ContactManagerBaseModule has been initialized.
    /// </summary>
    [Module(ModuleName = "CalendarSQLModule")]
    [ModuleDependency("ContactManagerBaseModule")]
    public class CalendarSQLModule : IModule
    {
        private const string MenuSettingsName = "MenuSettings";

        private readonly IShellNavigator _shellNavigator;
        private readonly IUnityContainer _unityContainer;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Optional dependency. It stays null when the host registers no IHmfViewRegistry, and
        /// InitializeMenuItems then skips the contractor command.
        /// </summary>
        private readonly IHmfViewRegistry _hmfViewRegistry;
        private readonly IModulePermissionManager _modulePermissionManager;
        private readonly IAppNavigator _appNavigator;

        /// <summary>
        /// Shared gate for the menu command, the navigation entry and the contractor command. It is
        /// false until a user with module permission logs on.
        /// </summary>
        private bool _canNavigateToCalendar;
        /// <summary>
        /// Created in RegisterFileControls during Initialize. The login handlers dereference it,
        /// which works because they are subscribed only after that call.
        /// </summary>
        private DelegateCommand _navigateToCalendarCommand;

        private MenuItem _calendarMenuItem;

        public CalendarSQLModule(IShellNavigator shellNavigator,
            IUnityContainer unityContainer,
            ILoginService loginService,
            IModulePermissionManager modulePermissionManager,
            IAppNavigator appNavigator)
        {
            _shellNavigator = shellNavigator;
            _unityContainer = unityContainer;
            _loginService = loginService;
            _modulePermissionManager = modulePermissionManager;
            _appNavigator = appNavigator;

            // Checking the registration first lets the module load without the registry, because
            // Unity throws when resolving an unregistered interface.
            if(_unityContainer.IsRegistered<IHmfViewRegistry>())
                _hmfViewRegistry = _unityContainer.Resolve<IHmfViewRegistry>();
            else
                _hmfViewRegistry = null;
        }

        public void Initialize()
        {
            // Order matters. Container registrations come first so that later resolves find them,
            // and RegisterFileControls creates the command and menu item before the login handlers
            // that use them are subscribed.
            ConfigureContainer();

            RegisterCommandPlugins();
            InitializeNavigation();

            RegisterFileControls();

            // Replaces the process-wide DevExpress scheduler localizer, so it affects every
            // scheduler control and not only this module's views.
            SchedulerLocalizer.Active = new CustomSchedulerLocalizer();

            _loginService.UserLoggedOn += LoginService_UserLoggedOn;

            _loginService.UserLoggedOff += LoginService_UserLoggedOff;

            // Exposes the search to other code through a named ICommand registration. It uses the
            // one-argument overload, so it always shows the filter dialog first.
            _unityContainer.RegisterInstance<ICommand>("OpenSearchActivityCommand",
                new DelegateCommand<SearchFormSettingsArgs>(OpenSearchActivity));
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            // Clearing the flag and raising CanExecuteChanged disables the menu command and every
            // element bound to CanNavigateToCalendar.
            _canNavigateToCalendar = false;
            _navigateToCalendarCommand.RaiseCanExecuteChanged();

            _calendarMenuItem.Visibility = Visibility.Collapsed;
        }

        #region Commands

        /// <summary>
        /// Prints the scheduler's selected interval with the daily report layout, with weeks
        /// starting on Monday. The configurator applies the settings to the report before preview.
        /// The hidden window exists only to own the modal preview dialog, and it is closed once
        /// that call returns.
        /// </summary>
        private void PrintCalendarDayReport(SchedulerControl control)
        {
            var printingSettings = new SchedulerPrintingSettings
            {
                ReportInstance = new SchedulerDailyReport(),
                SchedulerPrintAdapter = new DXSchedulerControlPrintAdapter
                {
                    SchedulerControl = control,
                    TimeInterval = new TimeInterval(control.SelectedInterval.Start, control.SelectedInterval.End),
                    FirstDayOfWeek = FirstDayOfWeek.Monday
                }
            };

            var configurator = new SchedulerReportConfigurator();
            configurator.Configure(printingSettings);

            var window = new Window { Visibility = Visibility.Hidden };
            window.Show();

            PrintHelper.ShowPrintPreviewDialog(window, printingSettings.ReportInstance);

            window.Close();
        }

        /// <summary>
        /// Same sequence as PrintCalendarDayReport, with only the report type changed, so any
        /// change to the print setup usually belongs in both methods.
        /// </summary>
        private void PrintCalendarWeekReport(SchedulerControl control)
        {
            var printingSettings = new SchedulerPrintingSettings
            {
                ReportInstance = new SchedulerWeekReport(),
                SchedulerPrintAdapter = new DXSchedulerControlPrintAdapter
                {
                    SchedulerControl = control,
                    TimeInterval = new TimeInterval(control.SelectedInterval.Start, control.SelectedInterval.End),
                    FirstDayOfWeek = FirstDayOfWeek.Monday
                }
            };

            var configurator = new SchedulerReportConfigurator();
            configurator.Configure(printingSettings);

            var window = new Window { Visibility = Visibility.Hidden };
            window.Show();

            PrintHelper.ShowPrintPreviewDialog(window, printingSettings.ReportInstance);

            window.Close();
        }

        private void OpenSearchActivity(SearchFormSettingsArgs obj)
        {
            OpenSearchActivity(obj, true);
        }

        /// <summary>
        /// The result view first derives the effective settings from obj. When showParams is true,
        /// the filter dialog is shown modally, and the result opens only if the view model's
        /// settings come back with FormIsAccepted set; a cancelled dialog returns without opening
        /// anything.
        /// </summary>
        private void OpenSearchActivity(SearchFormSettingsArgs obj, bool showParams)
        {
            var resultView = _unityContainer.Resolve<SearchActivitiesResultView>();
            var settingsNew = resultView.InitiateResult(obj);

            if (showParams)
            {
                var filterView = _unityContainer.Resolve<SearchActivitiesView>();
                filterView.SetFileterAction(settingsNew);
                _shellNavigator.ShowDialog(filterView, "Filtrowanie czynności");

                // The view model is taken from the result view's DataContext. A
                // contractor-specific header is set only when the hard-wired object is a
                // ContractorDTO.
                var vm = resultView.DataContext as SearchActivitiesResultViewModel;
                var contractor = settingsNew.HardwiredObject as ContractorDTO;
                if (contractor != null)
                {
                    vm.HeaderInfo = string.Format("Lista czynności dla kontrahenta \"{0}\"", contractor.Shortcut);
                }

                if (!vm.SearchFormSettingsArgs.FormIsAccepted)
                    return;
            }

            // A tick-based ViewType together with OpenNewIfExists keeps each search result as its
            // own view instead of reusing an earlier one.
            _appNavigator.ShowViewAsync(() => resultView, new OpenViewParams{OpenNewIfExists = true, ViewType = $"ResultView ({DateTime.Now.Ticks})"});
        }

        /// <summary>
        /// Permission is rechecked on every logon, so a later user in the same session can gain or
        /// lose calendar access.
        /// </summary>
        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            var modulePermission = _modulePermissionManager.HasModulePermission();

            _canNavigateToCalendar = modulePermission;
            _navigateToCalendarCommand.RaiseCanExecuteChanged();

            if (_canNavigateToCalendar)
            {
                InitializeMenuItems();
                _calendarMenuItem.Visibility = Visibility.Visible;
            }

            // Registering the resolved calendar as a named instance means the first logon creates
            // it and later logons reuse the same object. The unnamed IGlobalCalendar registration
            // stays transient.
            if (!_unityContainer.Registrations.Any(x => x.Name == "GlobalCalendar"))
            {
                _unityContainer.RegisterInstance("GlobalCalendar", _unityContainer.Resolve<IGlobalCalendar>());
            }

            var calendarView = _unityContainer.Resolve<IGlobalCalendar>("GlobalCalendar");
            calendarView.IsSingleton = true;

            // The reminder manager is a container singleton, so every logon hooks its events on
            // the same shared manager.
            var reminderManager = _unityContainer.Resolve<IReminderManager>();
            reminderManager.RegisterEvents(calendarView.Control);

            // The global calendar is hidden and then placed on the left of the status bar.
            calendarView.SetIvisible();

            var menu = _unityContainer.Resolve<IStatusBarItemsAdder>();
            menu.AddControlToStatusBar(calendarView, StatusBarControlAlignment.Left);
        }

        private void RegisterFileControls()
        {
            // The command's can-execute reads the flag, so the item stays disabled until a login
            // handler raises CanExecuteChanged. The item starts collapsed and becomes visible only
            // on a permitted logon.
            _navigateToCalendarCommand = new DelegateCommand(NavigateToCalendar, CanNavigateToCalendar);
            _calendarMenuItem = new MenuItem { Header = "Kalendarz", Command = _navigateToCalendarCommand, Visibility = Visibility.Collapsed };
            _shellNavigator.AddMenuItem("MenuFile", _calendarMenuItem);
        }

        private void InitializeMenuItems()
        {
            if (_canNavigateToCalendar && _hmfViewRegistry != null)
            {
                _hmfViewRegistry.AddContractorCommand(new MenuCommand(ShowActivitiesForContractor), "Pokaż listę czynności dla kontrahenta");
            }
        }

        /// <summary>
        /// Two-mode contract. When test is true, it only reports whether the command applies, which
        /// is whenever contractorId is non-zero. Otherwise it loads the contractor and opens its
        /// activity search, returning false for id 0 or when GetById returns null. Example: (0,
        /// true) gives false, and (15, true) gives true without any lookup.
        /// </summary>
        private bool ShowActivitiesForContractor(int contractorId, bool test)
        {
            if (test)
                return contractorId != 0;
            else
            {
                if (contractorId != 0)
                {
                    var service = _unityContainer.Resolve<IContractorService>();
                    var contractor = service.GetById(contractorId);

                    if (contractor != null)
                    {
                        // The contractor DTO becomes the fixed value for the named search field,
                        // and OpenSearchActivity then titles the result list with its Shortcut.
                        OpenSearchActivity(new SearchFormSettingsArgs { HardwiredSearchField = "SchedulerAppointmentContractors", HardwiredObject = contractor });
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Fixes the search to the currently logged-on user taken from the login service.
        /// </summary>
        private void OpenUserActivities(object sender, RoutedEventArgs e)
        {
            var user = _unityContainer.Resolve<ILoginService>().CurrentUser;
            OpenSearchActivity(new SearchFormSettingsArgs{HardwiredSearchField  =  "SchedulerUser", HardwiredObject = user});
        }

        /// <summary>
        /// Fixes the search to one contact picked at random from all contact DTOs.
        /// </summary>
        private void OpenContactsActivities(object sender, RoutedEventArgs e)
        {
            var list = _unityContainer.Resolve<IContactsApplicationService>().GetAllContactDtos();
            Random rnd = new Random();
            ContactDTO contact = list[rnd.Next(list.Count-1)];

            OpenSearchActivity(new SearchFormSettingsArgs() { HardwiredSearchField = "Contacts", HardwiredObject = contact });
        }

        /// <summary>
        /// Plugins are registered by name for each view type. Unity resolves an array of a type
        /// from all of its named registrations, and the IEnumerable mappings rely on this.
        /// </summary>
        private void RegisterCommandPlugins()
        {
            // Each scheduler toolbar plugin wraps either a built-in SchedulerUICommand or a
            // DelegateCommand taking the SchedulerControl, together with two always-true
            // predicates, a header and an icon resource name. A newline in a header splits the
            // label over two lines.
            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("NewAppointment",
                new InjectionConstructor(SchedulerUICommand.NewAppointment, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Nowa\nczynność"),
                new InjectionProperty("ImageSourceName", "AddEventIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToDayView",
                new InjectionConstructor(SchedulerUICommand.SwitchToDayView, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Dzień"),
                new InjectionProperty("ImageSourceName", "CalendarDayIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToWorkWeekView",
                new InjectionConstructor(SchedulerUICommand.SwitchToWorkWeekView, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Tydzień \nroboczy"),
                new InjectionProperty("ImageSourceName", "CalendarWorkWeekIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToFullWeekView",
                new InjectionConstructor(SchedulerUICommand.SwitchToFullWeekView, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Tydzień"),
                new InjectionProperty("ImageSourceName", "CalendarWeekIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToMonthView",
                new InjectionConstructor(SchedulerUICommand.SwitchToMonthView, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Miesiąc"),
                new InjectionProperty("ImageSourceName", "CalendarMonthIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToGroupByNone",
                new InjectionConstructor(SchedulerUICommand.SwitchToGroupByNone, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Wyłącz\ngrupowanie"),
                new InjectionProperty("ImageSourceName", "UngroupIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("SwitchToGroupByResource",
                new InjectionConstructor(SchedulerUICommand.SwitchToGroupByResource, new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Grupuj wg\nużytkowników"),
                new InjectionProperty("ImageSourceName", "GroupByUserIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("PrintWeek",
                new InjectionConstructor(new DelegateCommand<SchedulerControl>(PrintCalendarWeekReport), new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Drukuj\ntydzień"),
                new InjectionProperty("ImageSourceName", "PrintWeekIcon"));
            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("PrintDay",
                new InjectionConstructor(new DelegateCommand<SchedulerControl>(PrintCalendarDayReport), new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Drukuj\ndzień"),
                new InjectionProperty("ImageSourceName", "PrintDayIcon"));

            // The wrapped command ignores the scheduler control and passes null settings to
            // OpenSearchActivity, which shows the filter dialog.
            _unityContainer.RegisterType<ICommandPlugin<SchedulerView>, CustomToolbarCommandWrapperPlugin<SchedulerView>>("OpenSearchActivity",
                new InjectionConstructor(new DelegateCommand<SchedulerControl>((SchedulerControl s) => OpenSearchActivity(null)), new Func<bool>(() => true), new Func<bool>(() => true)),
                new InjectionProperty("HeaderInfo", "Zestawienie\nczynności"),
                new InjectionProperty("ImageSourceName", "SpreadsheetIcon"));

            // Maps the enumerable to the array type so that a consumer asking for IEnumerable
            // receives every named scheduler plugin registered above.
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<SchedulerView>>, ICommandPlugin<SchedulerView>[]>();
            // The following plugins wrap routed commands from CalendarUICommands, passed without
            // predicates.
            _unityContainer.RegisterType<ICommandPlugin<AddFileActivityGeneric>, DgcCommandToolbarWrapperPlugin<AddFileActivityGeneric>>("AddFileActivityCommand",
                new InjectionConstructor(CalendarUICommands.AddFileActivityCommand),
                new InjectionProperty("HeaderInfo", "Dodaj plik"),
                new InjectionProperty("ImageSourceName", "AddIcon2")
                );

            _unityContainer.RegisterType<ICommandPlugin<SchedulerActivity>, DgcCommandToolbarWrapperPlugin<SchedulerActivity>>("ContractorNewActivityCommand",
                new InjectionConstructor(CalendarUICommands.PlanNewActivityCommand),
                new InjectionProperty("HeaderInfo", "Zaplanuj nową czynność"),
                new InjectionProperty("ImageSourceName", "AddEventIcon")
                );

            _unityContainer.RegisterType<ICommandPlugin<SchedulerActivity>, DgcCommandToolbarWrapperPlugin<SchedulerActivity>>("ContractorRemoveActivityCommand",
                new InjectionConstructor(CalendarUICommands.RemoveActivityCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon")
                );

            _unityContainer.RegisterType<ICommandPlugin<SearchFormSettingsArgs>, DgcCommandToolbarWrapperPlugin<SearchFormSettingsArgs>>("OpenSearchFormCommandPlugin",
                new InjectionConstructor(CalendarUICommands.OpenSearchFormCommand),
                new InjectionProperty("HeaderInfo", "Filtruj"),
                new InjectionProperty("ImageSourceName", "FilterIcon"));

            // Binds the routed filter command at shell level, so the Filter toolbar button reaches
            // the handlers below.
            _shellNavigator.RegisterCommand(CalendarUICommands.OpenSearchFormCommand, OpenSearchFormExecuted, CanExecuteOpenSearchForm);
        }

        /// <summary>
        /// The filter command is always enabled.
        /// </summary>
        private void CanExecuteOpenSearchForm(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        
        /// <summary>
        /// With no parameter, the settings come from the result view that raised the command, and
        /// that view's header is reset to the generic list title. Otherwise the parameter itself is
        /// taken as the settings. In both cases the filter dialog is reopened on those settings.
        /// </summary>
        private void OpenSearchFormExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SearchFormSettingsArgs settingsOld = new SearchFormSettingsArgs();

            if (e.Parameter == null)
            {
                var calendarView = e.Source as SearchActivitiesResultView;
                var viewModel = calendarView.DataContext as SearchActivitiesResultViewModel;
                viewModel.HeaderInfo = string.Format("Lista czynności");
                settingsOld = viewModel.SearchFormSettingsArgs;
            }
            else
            {
                settingsOld = e.Parameter as SearchFormSettingsArgs;
            }

            var filterView = _unityContainer.Resolve<SearchActivitiesView>();
            filterView.SetFileterAction(settingsOld);
            _shellNavigator.ShowDialog(filterView, "Filtrowanie czynności");
        }

        #endregion

        private void InitializeNavigation()
        {
            // The same flag drives both the can-execute delegate and the visibility lambda, so the
            // entry becomes visible and enabled together on a permitted logon.
            _shellNavigator.AddNavigationItem("ContactManager_Calendar", "Contact Manager", "Kalendarz", NavigateToCalendar, CanNavigateToCalendar,
                () => _canNavigateToCalendar, 20);
        }

        private bool CanNavigateToCalendar()
        {
            return _canNavigateToCalendar;
        }

        private void NavigateToCalendar()
        {
            // Resolves a fresh transient calendar view on each navigation, separate from the named
            // global instance kept since logon.
            _appNavigator.ShowViewAsync(() => _unityContainer.Resolve<IGlobalCalendar>(), new OpenViewParams { Title = "Kalendarz" });

        }

        /// <summary>
        /// Every registration here is transient except the reminder manager. Its
        /// ContainerControlledLifetimeManager keeps one instance per container, and the logon
        /// handler depends on that.
        /// </summary>
        private void ConfigureContainer()
        {
            _unityContainer.RegisterType<ICalendarApplicationService, CalendarApplicationService>();

            _unityContainer.RegisterType<ICalendarRepository, CalendarRepository>();
            _unityContainer.RegisterType<ISchedulerSettingsRepository, SchedulerSettingsRepository>();

            _unityContainer.RegisterType<IGlobalCalendar, CalendarCardIndexView>();

            _unityContainer.RegisterType<IReminderManager, ReminderManager>(new ContainerControlledLifetimeManager());

            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<AddFileActivityGeneric>>, ICommandPlugin<AddFileActivityGeneric>[]>();
        }
    }
}
