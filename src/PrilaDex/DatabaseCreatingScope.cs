using System;

namespace PrilaDex
{
    /// <summary>
    /// Marks, while open, that a company database is being created; the licence and parameter checks
    /// that need an opened, current company skip their work meanwhile.
    /// </summary>
    public class DatabaseCreatingScope : IDisposable
    {
        public DatabaseCreatingScope()
        {
            Creating = true;
        }

        public static bool Creating { get; private set; }

        public void Dispose()
        {
            Creating = false;
        }
    }
}
