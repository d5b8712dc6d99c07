using System;
using System.Windows.Input;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>
    /// A command that runs an action with the command parameter (for event-to-command bindings the
    /// event's arguments). Without a condition it can always run; with one it asks the condition and
    /// re-asks whenever WPF re-queries commands.
    /// </summary>
    public class MyRelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public MyRelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }
    }
}
