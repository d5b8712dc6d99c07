using System.Threading.Tasks;
using System.Windows.Input;
using PrilaDex.Reports.Common.AsyncCommand;

namespace PrilaDex.Common.Platform.Scripting.Base.Utils
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Runs the command when it can run: an <see cref="AwaitableCommand"/> is awaited to its end,
        /// any other command runs at once.
        /// </summary>
        public static Task ExecuteAsync(this ICommand command, object parameter = null)
        {
            if (command == null || !command.CanExecute(parameter))
                return Task.CompletedTask;
            if (command is AwaitableCommand awaitable)
                return awaitable.ExecuteAsync(parameter);
            command.Execute(parameter);
            return Task.CompletedTask;
        }
    }
}
