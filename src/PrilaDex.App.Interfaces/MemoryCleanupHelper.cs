using System;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// Frees memory after heavy work (a large list, an export, a closed frame): a collection now, or
    /// a full one requested for when the next frame closes.
    /// </summary>
    public static class MemoryCleanupHelper
    {
        private static volatile bool fullCleanupRequested;

        /// <summary>Collects now; full also runs the finalizers and collects what they freed.</summary>
        public static void Collect(bool full)
        {
            GC.Collect();
            if (full)
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>Collects only when a full cleanup has been requested (then a full one when full is set).</summary>
        public static void OptionalCollect(bool full)
        {
            if (fullCleanupRequested)
            {
                fullCleanupRequested = false;
                Collect(full);
            }
        }

        /// <summary>Asks for a full collection when the next frame closes.</summary>
        public static void RequestFullCleanup()
        {
            fullCleanupRequested = true;
        }

        public static void AfterFrameClosed()
        {
            var full = fullCleanupRequested;
            fullCleanupRequested = false;
            Collect(full);
        }
    }
}
