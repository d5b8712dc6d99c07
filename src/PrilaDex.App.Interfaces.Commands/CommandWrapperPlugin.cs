using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command plug-in that wraps a command; when the command is a value source its changes are
    /// passed on as changes of the plug-in.
    /// </summary>
    public class CommandWrapperPlugin<T> : BaseCommandPlugin<T>
    {
        public CommandWrapperPlugin(ICommand command)
            : this(command, null, null)
        {
        }

        public CommandWrapperPlugin(ICommand command, Func<bool> isVisible)
            : this(command, isVisible, null)
        {
        }

        public CommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
            : base(null, null, isVisible, isVisibleInContextMenu)
        {
            WrappedCommand = command ?? throw new ArgumentNullException(nameof(command));
            if (command is INotifyPropertyChanged valueSource)
            {
                valueSource.PropertyChanged += WrapperValueSource_PropertyChanged;
            }
        }

        public ICommand WrappedCommand { get; }

        private string stateParameterName;

        /// <summary>The name of the state a toggle button follows: only ToggleButtonStateEvent messages naming it change its State.</summary>
        public string StateParameterName
        {
            get { return stateParameterName; }
            set { stateParameterName = value; FirePropertyChanged(nameof(StateParameterName)); }
        }

        public override event EventHandler CanExecuteChanged
        {
            add { WrappedCommand.CanExecuteChanged += value; }
            remove { WrappedCommand.CanExecuteChanged -= value; }
        }

        public override bool CanExecute(object parameter) => WrappedCommand.CanExecute(parameter);

        public override void Execute(object parameter) => WrappedCommand.Execute(parameter);

        /// <summary>Passes a change of the wrapped value source on as a change of this plug-in.</summary>
        protected virtual void WrapperValueSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(e.PropertyName);
        }
    }
}
