using System;

namespace PrilaDex
{
    /// <summary>
    /// Marks, while open, that a company database is being unlinked from its server (the company
    /// disconnected); the licence and parameter checks that need an opened, current company skip
    /// their work meanwhile.
    /// </summary>
    public class DatabaseUnlinkingScope : IDisposable
    {
        public DatabaseUnlinkingScope()
        {
            Unlinking = true;
        }

        public static bool Unlinking { get; private set; }

        public void Dispose()
        {
            Unlinking = false;
        }
    }
}
