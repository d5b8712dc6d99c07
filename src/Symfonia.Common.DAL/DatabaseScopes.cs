using System;
using System.Threading;

namespace Symfonia.Common.DAL
{
    /// <summary>Open while a company database is being upgraded; scopes may nest.</summary>
    public sealed class DatabaseUpgradingScope : IDisposable
    {
        private static int _open;
        private bool _disposed;

        public DatabaseUpgradingScope() => Interlocked.Increment(ref _open);

        /// <summary>Whether a database upgrade is in progress.</summary>
        public static bool Upgrading => Volatile.Read(ref _open) > 0;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Interlocked.Decrement(ref _open);
        }
    }

    /// <summary>Open while a company database is being created; scopes may nest.</summary>
    public sealed class DatabaseCreatingScope : IDisposable
    {
        private static int _open;
        private bool _disposed;

        public DatabaseCreatingScope() => Interlocked.Increment(ref _open);

        /// <summary>Whether a database is being created.</summary>
        public static bool Creating => Volatile.Read(ref _open) > 0;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Interlocked.Decrement(ref _open);
        }
    }

    /// <summary>Open while a company database is being unlinked from the application; scopes may nest.</summary>
    public sealed class DatabaseUnlinkingScope : IDisposable
    {
        private static int _open;
        private bool _disposed;

        public DatabaseUnlinkingScope() => Interlocked.Increment(ref _open);

        /// <summary>Whether a database is being unlinked.</summary>
        public static bool Unlinking => Volatile.Read(ref _open) > 0;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Interlocked.Decrement(ref _open);
        }
    }
}
