using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrilaDex.Reports.Common.AsyncCommand
{
    /// <summary>
    /// A command that runs an asynchronous action. While the action runs the command reports
    /// <see cref="IsExecuting"/>; unless it was made to allow that, it cannot be started again
    /// before the running action ends (a second touch on the terminal does nothing).
    /// </summary>
    public class AwaitableCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private readonly bool _allowConcurrentExecution;
        private bool _isExecuting;

        public AwaitableCommand(Func<object, Task> execute, bool allowConcurrentExecution = true)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _allowConcurrentExecution = allowConcurrentExecution;
        }

        public AwaitableCommand(Func<Task> execute, bool allowConcurrentExecution = true)
            : this(execute == null ? (Func<object, Task>)null : _ => execute(), allowConcurrentExecution)
        {
        }

        public bool IsExecuting
        {
            get { return _isExecuting; }
            private set
            {
                _isExecuting = value;
                RaiseCanExecuteChanged();
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _allowConcurrentExecution || !IsExecuting;

        public async void Execute(object parameter) => await ExecuteAsync(parameter);

        public async Task ExecuteAsync(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            IsExecuting = true;
            try
            {
                await _execute(parameter);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
