/*
 * Adapts delegates to a command with bindable button state. Execute and CanExecute call the given
 * functions, visibility comes from optional checks, and the header, tip, image, label and toggle
 * properties raise PropertyChanged when set. The can-execute change event is tied to WPF's
 * CommandManager requery. Derived classes can supply visibility checks through the protected
 * constructor and override the command members.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command plug-in that runs the given actions; its button properties notify their changes.
    /// </summary>
    public class BaseCommandPlugin<T> : ICommandPlugin<T>, INotifyPropertyChanged
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        private readonly Func<bool> isVisible;
        private readonly Func<bool> isVisibleInContextMenu;
        private string headerInfo;
        private string toolbarTipContent;
        private string imageSourceName;
        /// <summary>
        /// Command labels are shown unless a caller turns them off.
        /// </summary>
        private bool showCommandLabel = true;
        private bool hasState;
        private bool state;

        public BaseCommandPlugin(Action<object> execute, Func<object, bool> canExecute)
            : this(execute, canExecute, null, null)
        {
        }

        /// <summary>
        /// This constructor is protected, so only derived classes can pass visibility checks. Any
        /// of the four delegates may be null.
        /// </summary>
        protected BaseCommandPlugin(Action<object> execute, Func<object, bool> canExecute, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
        {
            this.execute = execute;
            this.canExecute = canExecute;
            this.isVisible = isVisible;
            this.isVisibleInContextMenu = isVisibleInContextMenu;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subscribers are attached to CommandManager.RequerySuggested, which WPF raises on input
        /// and focus changes. CommandManager holds these handlers weakly, so a subscriber must keep
        /// its own reference to its handler.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public string HeaderInfo
        {
            get { return headerInfo; }
            // The event is raised on every set, even when the value is unchanged. The same holds
            // for each property below.
            set { headerInfo = value; FirePropertyChanged(nameof(HeaderInfo)); }
        }

        public string ToolbarTipContent
        {
            get { return toolbarTipContent; }
            set { toolbarTipContent = value; FirePropertyChanged(nameof(ToolbarTipContent)); }
        }

        public string ImageSourceName
        {
            get { return imageSourceName; }
            set { imageSourceName = value; FirePropertyChanged(nameof(ImageSourceName)); }
        }

        public bool ShowCommandLabel
        {
            get { return showCommandLabel; }
            set { showCommandLabel = value; FirePropertyChanged(nameof(ShowCommandLabel)); }
        }

        /// <summary>True for a toggle button, whose State shows whether it is on.</summary>
        public bool HasState
        {
            get { return hasState; }
            set { hasState = value; FirePropertyChanged(nameof(HasState)); }
        }

        public bool State
        {
            get { return state; }
            set { state = value; FirePropertyChanged(nameof(State)); }
        }

        /// <summary>Visible unless a visibility check says otherwise.</summary>
        public bool IsVisible => isVisible == null || isVisible();

        /// <summary>Visible in the context menu unless its check says otherwise.</summary>
        public bool IsVisibleInContextMenu => isVisibleInContextMenu == null ? IsVisible : isVisibleInContextMenu();

        /// <summary>
        /// With no can-execute function, the command is always executable.
        /// </summary>
        public virtual bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        /// <summary>
        /// With no action, Execute does nothing.
        /// </summary>
        public virtual void Execute(object parameter) => execute?.Invoke(parameter);

        protected void FirePropertyChanged(string propertyName)
        {
            // The event is raised on the calling thread, and nothing is raised when there are no
            // listeners.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
