using System.Collections.Generic;
using System.Threading;

namespace PrilaDex.DocumentsSystem.Services {

    /// <summary>
    /// Marks the current thread as being inside a scope in which contractor saves skip validation;
    /// the scope is open from construction until Dispose.
    /// </summary>
    public class ContractorSaveValidateSkipScope : System.IDisposable {

        public static ContractorSaveValidateSkipScope New() {
            return new ContractorSaveValidateSkipScope();
        }
        /// <summary>
        /// False when the calling thread has no open scope; other threads are never affected.
        /// </summary>
        internal static bool IsOn() {
            return Thread.CurrentThread != null && threads.Contains(Thread.CurrentThread.ManagedThreadId);
        }

        private static void Begin() {
            // The id is added once, so nested scopes on one thread are not counted and the first
            // inner Dispose closes the outer scope too.
            if (Thread.CurrentThread != null && !threads.Contains(Thread.CurrentThread.ManagedThreadId)) {
                threads.Add(Thread.CurrentThread.ManagedThreadId);
            }
        }

        private static void End() {
            if (Thread.CurrentThread != null && threads.Contains(Thread.CurrentThread.ManagedThreadId)) {
                threads.Remove(Thread.CurrentThread.ManagedThreadId);
            }
        }
        internal ContractorSaveValidateSkipScope() {
            Begin();
        }
        public void Dispose() {
            End();
        }
        /// <summary>
        /// Shared by all threads with no locking around Add, Remove or Contains.
        /// </summary>
        static List<int> threads = new List<int>();
    }
}
