using System;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Marks the first layout pass of a card index (restoring its layout and settings); scopes nest.
    /// </summary>
    public sealed class CardIndexLayoutUpdateScope : IDisposable
    {
        [ThreadStatic]
        private static int depth;

        private bool disposed;

        public CardIndexLayoutUpdateScope() => depth++;

        /// <summary>True while a scope is open on this thread.</summary>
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
