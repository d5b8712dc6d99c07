// Stand-in for Prism 4 (Microsoft.Practices.Prism.Commands, .Events, .Modularity, .Logging): the old
// names handed on to the Prism 7+ stand-ins, so that old and new modules share one event aggregator,
// one module manager and one container.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand : global::Prism.Commands.DelegateCommand
    {
        public DelegateCommand(Action executeMethod) : base(executeMethod) { }
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(executeMethod, canExecuteMethod) { }
    }

    public class DelegateCommand<T> : global::Prism.Commands.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> executeMethod) : base(executeMethod) { }
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(executeMethod, canExecuteMethod) { }
    }
}

namespace Microsoft.Practices.Prism.Events
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    /// <summary>
    /// Prism 4's event has its own base; here it is a PubSubEvent, so subscribers through either
    /// name get the same publishes. The thread option is cast by its number, so both enums must
    /// keep one order.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : global::Prism.Events.PubSubEvent<TPayload>
    {
        public global::Prism.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) =>
            Subscribe(action, (global::Prism.Events.ThreadOption)threadOption, false, null);

        public global::Prism.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, (global::Prism.Events.ThreadOption)threadOption, keepSubscriberReferenceAlive, null);

        public global::Prism.Events.SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter) =>
            Subscribe(action, (global::Prism.Events.ThreadOption)threadOption, keepSubscriberReferenceAlive, filter);
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : global::Prism.Events.EventBase, new();
    }

    /// <summary>Serves the old and the new interface, so that events reach the subscribers of both.</summary>
    public class EventAggregator : global::Prism.Events.EventAggregator, IEventAggregator
    {
    }
}

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
        public bool OnDemand { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName) { ModuleName = moduleName; }
        public string ModuleName { get; }
    }
}

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category { Debug, Exception, Info, Warn }

    public enum Priority { None, High, Medium, Low }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Writes each entry as a line to a text writer (the trace output when none is given).</summary>
    public class TextLogger : ILoggerFacade
    {
        private readonly TextWriter writer;

        /// <summary>
        /// Prism 4's parameterless TextLogger writes to the console; this one writes to the trace
        /// output.
        /// </summary>
        public TextLogger() { }
        public TextLogger(TextWriter writer) { this.writer = writer; }

        public void Log(string message, Category category, Priority priority)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {category.ToString().ToUpperInvariant()}: {message}. Priority: {priority}.";
            if (writer != null) { writer.WriteLine(line); writer.Flush(); }
            else Trace.WriteLine(line);
        }
    }
}
