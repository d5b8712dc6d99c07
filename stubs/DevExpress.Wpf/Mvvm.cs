// Stand-in for DevExpress.Mvvm: bindable view-model bases, commands that run their delegates and
// report CanExecute, a messenger that hands messages to their registered recipients, and the
// service contracts that views supply to view models.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public static string GetPropertyName<T>(Expression<Func<T>> expression) => ((MemberExpression)expression.Body).Member.Name;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression) => RaisePropertyChanged(GetPropertyName(expression));

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            foreach (var name in propertyNames) RaisePropertyChanged(name);
        }

        internal void RaisePropertyChangedFromOutside(string propertyName) => RaisePropertyChanged(propertyName);

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => RaisePropertyChanged(propertyName);

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression) =>
            SetProperty(ref storage, value, GetPropertyName(expression));

        protected bool Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null) =>
            SetProperty(ref storage, value, propertyName);

        /// <summary>Runs the change, then tells the bindings that the property changed.</summary>
        protected virtual void SetProperty(Action action, [CallerMemberName] string propertyName = null)
        {
            action();
            RaisePropertyChanged(propertyName);
        }

        protected T GetProperty<T>(Expression<Func<T>> expression) => GetValue<T>(GetPropertyName(expression));

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value) => SetValue(value, GetPropertyName(expression));

        protected T GetValue<T>([CallerMemberName] string propertyName = null) =>
            values.TryGetValue(propertyName, out var v) ? (T)v : default(T);

        protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (values.TryGetValue(propertyName, out var old) && Equals(old, value)) return false;
            values[propertyName] = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface IServiceContainer
    {
        void RegisterService(object service);
        T GetService<T>() where T : class;
    }

    /// <summary>Holds the services that a view hands to its view model.</summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly List<object> services = new List<object>();
        private readonly object owner;

        public ServiceContainer(object owner) { this.owner = owner; }

        public void RegisterService(object service)
        {
            services.Remove(service);
            services.Add(service);
        }

        public T GetService<T>() where T : class =>
            services.OfType<T>().LastOrDefault() ?? ((owner as ISupportParentViewModel)?.ParentViewModel as ISupportServices)?.ServiceContainer.GetService<T>();
    }

    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    public abstract class ViewModelBase : BindableBase, ISupportServices, ISupportParentViewModel
    {
        private IServiceContainer serviceContainer;

        public IServiceContainer ServiceContainer => serviceContainer ?? (serviceContainer = new ServiceContainer(this));
        public object ParentViewModel { get; set; }

        protected T GetService<T>() where T : class => ServiceContainer.GetService<T>();
    }

    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public class DelegateCommand<T> : IDelegateCommand, ICommand<T>
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod;
        }

        /// <summary>
        /// In this stub CanExecuteChanged fires only when RaiseCanExecuteChanged is called; a
        /// DevExpress DelegateCommand created this way also uses the WPF CommandManager by default,
        /// so bound controls query CanExecute again on its RequerySuggested.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        public bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);

        public void Execute(T parameter)
        {
            if (CanExecute(parameter)) execute(parameter);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter == null ? default(T) : (T)parameter);
        void ICommand.Execute(object parameter) => Execute(parameter == null ? default(T) : (T)parameter);
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(_ => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : _ => canExecuteMethod()) { }
    }

    public interface IAsyncCommand : IDelegateCommand
    {
        bool IsExecuting { get; }
        CancellationTokenSource CancellationTokenSource { get; }
        bool IsCancellationRequested { get; }
        ICommand CancelCommand { get; }
    }

    /// <summary>Runs a task-returning delegate; while it runs the command cannot execute again.</summary>
    public class AsyncCommand<T> : IAsyncCommand, INotifyPropertyChanged
    {
        private readonly Func<T, Task> execute;
        private readonly Func<T, bool> canExecute;
        private bool isExecuting;

        public AsyncCommand(Func<T, Task> executeMethod) : this(executeMethod, null) { }

        public AsyncCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
        {
            execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            canExecute = canExecuteMethod;
            CancelCommand = new DelegateCommand(() => CancellationTokenSource?.Cancel(), () => IsExecuting);
        }

        public event EventHandler CanExecuteChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsExecuting
        {
            get => isExecuting;
            private set
            {
                isExecuting = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExecuting)));
                RaiseCanExecuteChanged();
                ((DelegateCommand)CancelCommand).RaiseCanExecuteChanged();
            }
        }

        public CancellationTokenSource CancellationTokenSource { get; private set; }
        public bool IsCancellationRequested => CancellationTokenSource?.IsCancellationRequested == true;
        public ICommand CancelCommand { get; }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        public bool CanExecute(T parameter) => !IsExecuting && (canExecute == null || canExecute(parameter));

        public async Task ExecuteAsync(T parameter)
        {
            if (!CanExecute(parameter)) return;
            CancellationTokenSource = new CancellationTokenSource();
            IsExecuting = true;
            try { await execute(parameter); }
            finally { IsExecuting = false; }
        }

        public void Execute(T parameter) => _ = ExecuteAsync(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter == null ? default(T) : (T)parameter);
        void ICommand.Execute(object parameter) => Execute(parameter == null ? default(T) : (T)parameter);
    }

    public class AsyncCommand : AsyncCommand<object>
    {
        public AsyncCommand(Func<Task> executeMethod) : this(executeMethod, null) { }

        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(_ => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : _ => canExecuteMethod()) { }
    }

    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Send<TMessage>(TMessage message);
        void Unregister(object recipient);
    }

    /// <summary>Hands each sent message to the recipients registered for its type (or a base type).</summary>
    public class Messenger : IMessenger
    {
        private static IMessenger defaultMessenger;
        private readonly List<(WeakReference Recipient, Type Type, Delegate Action)> registrations = new List<(WeakReference, Type, Delegate)>();

        public static IMessenger Default
        {
            get => defaultMessenger ?? (defaultMessenger = new Messenger());
            set => defaultMessenger = value;
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (registrations) registrations.Add((new WeakReference(recipient), typeof(TMessage), action));
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Delegate> actions;
            lock (registrations)
            {
                registrations.RemoveAll(r => !r.Recipient.IsAlive);
                // Here a registration for a type also receives messages sent as any derived type,
                // because of the IsAssignableFrom test against the static TMessage; in DevExpress,
                // the Register overload without receiveInheritedMessages delivers only messages of
                // exactly the registered type.
                actions = registrations.Where(r => r.Type.IsAssignableFrom(typeof(TMessage))).Select(r => r.Action).ToList();
            }
            foreach (var a in actions) a.DynamicInvoke(message);
        }

        public void Unregister(object recipient)
        {
            lock (registrations) registrations.RemoveAll(r => !r.Recipient.IsAlive || ReferenceEquals(r.Recipient.Target, recipient));
        }
    }

    public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }
    public enum MessageIcon { None, Error, Question, Warning, Information }
    public enum MessageResult { None, OK, Cancel, Yes, No }

    public interface IMessageBoxService
    {
        MessageResult ShowMessage(string messageBoxText, string caption, MessageButton button, MessageIcon icon);
    }

    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption, MessageButton button) =>
            service.ShowMessage(messageBoxText, caption, button, MessageIcon.None);
    }

    public interface IFileDialogServiceBase
    {
        string Filter { get; set; }
        int FilterIndex { get; set; }
        string Title { get; set; }
        /// <summary>The chosen file.</summary>
        System.IO.FileInfo File { get; }
        bool ShowDialog();
        /// <summary>Shows the dialog opened in the given folder.</summary>
        bool ShowDialog(string directoryName);
    }

    public interface IOpenFileDialogService : IFileDialogServiceBase
    {
    }

    public interface ISaveFileDialogService : IFileDialogServiceBase
    {
        string DefaultExt { get; set; }
        string DefaultFileName { get; set; }
    }

    public static class FileDialogServiceExtensions
    {
        public static string GetFullFileName(this IFileDialogServiceBase service) => service.File?.FullName ?? string.Empty;
    }

    public interface IFolderBrowserDialogService
    {
        string StartPath { get; set; }
        string ResultPath { get; }
        bool ShowDialog();
    }

    public interface IDispatcherService
    {
        Task BeginInvoke(Action action);
    }

    public interface ILayoutSerializationService
    {
        string Serialize();
        void Deserialize(string state);
    }
}

namespace DevExpress.Mvvm
{
    public interface ICommand<T> : ICommand
    {
        bool CanExecute(T param);
        void Execute(T param);
    }
}

namespace DevExpress.Mvvm.Native
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }

    /// <summary>Sequence helpers of the MVVM library: the element with the least or greatest key.</summary>
    public static class SequenceExtensions
    {
        public static T MinBy<T, TKey>(this System.Collections.Generic.IEnumerable<T> source, System.Func<T, TKey> key) => System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OrderBy(source, key));
        public static T MaxBy<T, TKey>(this System.Collections.Generic.IEnumerable<T> source, System.Func<T, TKey> key) => System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OrderByDescending(source, key));
    }
}

namespace DevExpress.Mvvm.Internal
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    // The parts import this namespace but use none of its types.
    internal static class NamespaceAnchor { }
}
