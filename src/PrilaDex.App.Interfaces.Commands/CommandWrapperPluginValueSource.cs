using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command for a wrapper plug-in that can ask its button to open the button's menu.
    /// </summary>
    public class CommandWrapperPluginValueSource : ICommand, INotifyPropertyChanged
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        private bool showMenu;

        public CommandWrapperPluginValueSource(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>Set to ask the button to open its menu; each setting notifies.</summary>
        public bool ShowMenu
        {
            get { return showMenu; }
            set { showMenu = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowMenu))); }
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute?.Invoke(parameter);
    }
}
