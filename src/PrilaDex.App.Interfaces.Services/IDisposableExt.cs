using System;

namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>
    /// A disposable element that tells whether it is disposed and raises Disposed once when it is.
    /// </summary>
    public interface IDisposableExt : IDisposable
    {
        bool IsDisposed { get; }

        event EventHandler Disposed;
    }
}
