using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Navigation.Interfaces;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The shell of the desktop program as the modules see it: dialogs and windows, messages, the
    /// commands, menu items and navigation items that the modules add.
    /// </summary>
    public interface IShellNavigator
    {
        /// <summary>Shows the view in a modal dialog; the dialog's result.</summary>
        bool? ShowDialog(object view, string title, WindowLayoutType windowLayoutType = WindowLayoutType.Default);

        /// <summary>Shows the view in a modal dialog laid out by the parameters; the dialog's result.</summary>
        bool? ShowDialog(object view, OpenViewParams openViewParams);

        /// <summary>Shows the view in a window of its own (modeless).</summary>
        void ShowWindow(object view, string title, WindowLayoutType windowLayoutType = WindowLayoutType.Default, bool activate = false);

        /// <summary>Shows the view that the factory creates in the main frame.</summary>
        void ShowView(Func<object> viewFactory);

        void ShowError(string message);

        void ShowInfo(string message);

        /// <summary>Asks the user a Yes/No question.</summary>
        MessageBoxResult AskUser(string question);

        /// <summary>Binds the command to its handlers in the main frame.</summary>
        void RegisterCommand(ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute);

        /// <summary>Adds the item to the menu of the given name ("MenuFile" ...).</summary>
        void AddMenuItem(string menuName, MenuItem menuItem);

        /// <summary>Adds an item to the navigation bar in the given group, ordered by order.</summary>
        void AddNavigationItem(string id, string groupName, string name, Action navigate, Func<bool> canNavigate, Func<bool> isVisible, int order = 0);
    }
}
