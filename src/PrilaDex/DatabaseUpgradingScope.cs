using System;

namespace PrilaDex
{
    /// <summary>
    /// Marks, while open, that a company database is being upgraded; the licence and parameter checks
    /// that need an opened, current company skip their work meanwhile.
    /// </summary>
    public class DatabaseUpgradingScope : IDisposable
    {
        public DatabaseUpgradingScope()
        {
            Upgrading = true;
        }

        public static bool Upgrading { get; private set; }

        public void Dispose()
        {
            Upgrading = false;
        }
    }
}
