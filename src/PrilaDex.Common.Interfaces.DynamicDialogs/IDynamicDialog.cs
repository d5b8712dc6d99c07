using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    /// <summary>
    /// A dialog put together from elements; ShowDialog returns the state that closed it.
    /// </summary>
    public interface IDynamicDialog : IDisposable
    {
        bool IsDisposed { get; }

        event EventHandler Disposed;

        object ShowDialog(bool disposeAfterClose);
    }

    /// <summary>
    /// A dynamic dialog whose closing state is of type T (the button ...).
    /// </summary>
    public interface IDynamicDialog<T> : IDynamicDialog
    {
    }
}
