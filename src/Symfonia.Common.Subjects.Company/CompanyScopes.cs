using System;
using Symfonia.Common.DAL;

namespace Symfonia.Common.Subjects.Company
{
    /// <summary>Open while the company database is being disconnected (unlinked) from the application.</summary>
    public sealed class CompanyDisconnectingScope : IDisposable
    {
        private readonly DatabaseUnlinkingScope _unlinking = new DatabaseUnlinkingScope();

        public void Dispose() => _unlinking.Dispose();
    }

    /// <summary>
    /// Open while the user changes the company: the log-on to the new company belongs to the change
    /// that <see cref="Token"/> names. Only one change runs at a time.
    /// </summary>
    public sealed class ChangeCompanyScope : IDisposable
    {
        private static readonly object _lock = new object();
        private static string _token;
        private bool _disposed;

        public ChangeCompanyScope()
        {
            lock (_lock)
            {
                if (_token != null) throw new InvalidOperationException("Zmiana firmy jest już w toku.");
                _token = Guid.NewGuid().ToString("N");
            }
        }

        /// <summary>The token of the company change in progress; null when none is.</summary>
        public static string Token
        {
            get { lock (_lock) return _token; }
        }

        /// <summary>Gives up the company change in progress: its token is dropped.</summary>
        public static void Cancel()
        {
            lock (_lock) _token = null;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            lock (_lock) _token = null;
        }
    }
}
