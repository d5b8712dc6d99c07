/*
 * Delays building a WPF element until it is first needed, and sends reads and writes to that
 * element through its own Dispatcher. Touching Instance, including through Dispatch or
 * GetValueSafe, creates the element on the calling thread, which then becomes the element's
 * dispatcher thread.
 */
using System;
using System.Threading;
using System.Windows;

namespace PrilaDex.Common.Controls.DynamicDialogs.Common
{
    internal class LazyElement
    {
        internal static LazyElement<TElement> Create<TElement>(Func<TElement> elementFactory) where TElement : UIElement
        {
            return new LazyElement<TElement>(elementFactory);
        }
    }

    internal class LazyElement<TElement> : LazyElement where TElement : UIElement
    {
        private readonly Lazy<TElement> lazyElement;

        public LazyElement(Func<TElement> elementFactory)
        {
            lazyElement = new Lazy<TElement>(elementFactory, LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public bool IsCreated => lazyElement.IsValueCreated;

        public TElement Instance => lazyElement.Value;

        public void Dispatch(Action<TElement> dispatchAction)
        {
            // BeginInvoke only queues the action, so the change is not yet visible when this
            // method returns.
            Instance.Dispatcher.BeginInvoke(dispatchAction, Instance);
        }

        public TValue GetValueSafe<TValue>(Func<TElement, TValue> getValue)
        {
            return (TValue)Instance.Dispatcher.Invoke(getValue, Instance);
        }
    }
}
