// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (the order repository's reads).
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities.Documents
{
    /// <summary>
    /// Marks the reading of an order document from the database on this thread; scopes nest.
    /// </summary>
    public sealed class ReadOrderDocumentScope : IDisposable
    {
        [ThreadStatic]
        private static int depth;

        private bool disposed;

        public ReadOrderDocumentScope() => depth++;

        /// <summary>True while an order document is being read on this thread.</summary>
        public static bool IsActive => depth > 0;

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            depth--;
        }
    }
}
