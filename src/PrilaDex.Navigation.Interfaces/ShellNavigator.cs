using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using Prism.Commands;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// The shell's navigator: the menus, commands and navigation items that modules add, the view
    /// shown in the main window's view area, and the dialogs and windows the parts open.
    /// </summary>
    public class ShellNavigator : IShellNavigator2
    {
        private readonly InternalNavigationService navigation;

        public ShellNavigator(InternalNavigationService navigation)
        {
            this.navigation = navigation;
        }

        // Kept untyped, so that the class loads where WPF is not (the shell's tests under Mono).
        private object mainWindow;

        /// <summary>The main window: owner of the dialogs.</summary>
        public Window MainWindow
        {
            get => (Window)mainWindow;
            set => mainWindow = value;
        }

        /// <summary>The menu items of each menu ("MenuFile" ...).</summary>
        public Dictionary<string, ObservableCollection<object>> Menus { get; } = new Dictionary<string, ObservableCollection<object>>();

        /// <summary>The command bindings (CommandBinding) for the main window.</summary>
        public ObservableCollection<object> CommandBindings { get; } = new ObservableCollection<object>();

        /// <summary>Raised with the view (and its parameters) that the main window's view area is to show.</summary>
        public event Action<object, OpenViewParams> ViewShown;

        public ObservableCollection<object> GetMenu(string menuName)
        {
            if (!Menus.TryGetValue(menuName, out var items))
                Menus[menuName] = items = new ObservableCollection<object>();
            return items;
        }

        public bool? ShowDialog(object view, string title, WindowLayoutType windowLayoutType = WindowLayoutType.Default) =>
            ShowDialog(view, new OpenViewParams { Title = title, WindowLayoutType = windowLayoutType });

        public bool? ShowDialog(object view, OpenViewParams openViewParams) => CreateWindow(view, openViewParams).ShowDialog();

        public void ShowWindow(object view, string title, WindowLayoutType windowLayoutType = WindowLayoutType.Default, bool activate = false)
        {
            var window = CreateWindow(view, new OpenViewParams { Title = title, WindowLayoutType = windowLayoutType });
            window.Show();
            if (activate)
                window.Activate();
        }

        public void ShowView(Func<object> viewFactory) => ViewShown?.Invoke(viewFactory(), null);

        public Task ShowViewAsync<T>(Func<T> viewFactory, OpenViewParams openViewParams) =>
            Application.Current.Dispatcher.InvokeAsync(() => ViewShown?.Invoke(viewFactory(), openViewParams)).Task;

        public void ShowError(string message) => MessageBox.Show(MainWindow, message, MainWindow?.Title, MessageBoxButton.OK, MessageBoxImage.Error);

        public void ShowInfo(string message) => MessageBox.Show(MainWindow, message, MainWindow?.Title, MessageBoxButton.OK, MessageBoxImage.Information);

        public MessageBoxResult AskUser(string question) => MessageBox.Show(MainWindow, question, MainWindow?.Title, MessageBoxButton.YesNo, MessageBoxImage.Question);

        public void RegisterCommand(ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute) =>
            CommandBindings.Add(new CommandBinding(command, executed, canExecute));

        public void AddMenuItem(string menuName, MenuItem menuItem) => GetMenu(menuName).Add(menuItem);

        /// <summary>Adds the item to the navigation tree under its group; it runs only while visible and navigable.</summary>
        public void AddNavigationItem(string id, string groupName, string name, Action navigate, Func<bool> canNavigate, Func<bool> isVisible, int order = 0) =>
            navigation.RegisterNavigationItem(new InternalNavigationItem(name, groupName + "\\",
                new DelegateCommand(navigate, () => isVisible() && canNavigate())) { Order = order });

        private Window CreateWindow(object view, OpenViewParams openViewParams)
        {
            var controlParams = (view as IHasControlParams)?.ControlParams;
            var window = new Window
            {
                Content = view,
                Title = string.IsNullOrEmpty(openViewParams.Title) ? controlParams?.Title : openViewParams.Title,
                Owner = controlParams?.Owner ?? (MainWindow != null && MainWindow.IsVisible ? MainWindow : null),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight,
            };
            if (openViewParams.Size.HasValue)
            {
                window.SizeToContent = SizeToContent.Manual;
                window.Width = openViewParams.Size.Value.Width;
                window.Height = openViewParams.Size.Value.Height;
            }
            if (openViewParams.OpenFullScreen)
                window.WindowState = WindowState.Maximized;
            // A view (or its view model) that tells its result closes its dialog with it.
            if ((view as IDialogResultInform ?? (view as FrameworkElement)?.DataContext as IDialogResultInform) is IDialogResultInform inform)
                inform.DialogResultSet += result => window.DialogResult = result;
            return window;
        }
    }
}
