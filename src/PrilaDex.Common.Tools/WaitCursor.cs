using System;
using System.Windows.Input;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Shows the wait cursor from its creation until it is disposed.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private bool disposed;

        public WaitCursor()
        {
            WaitCursorCore.Enter();
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                WaitCursorCore.Leave();
            }
        }
    }

    /// <summary>
    /// The program's wait cursor: shown while any WaitCursor is alive, except while a dialog is
    /// open (the user must be able to answer it).
    /// </summary>
    public static class WaitCursorCore
    {
        private static readonly object sync = new object();
        private static int waitCursors;
        private static int openDialogs;

        internal static void Enter()
        {
            lock (sync) { waitCursors++; }
            Apply();
        }

        internal static void Leave()
        {
            lock (sync) { waitCursors = Math.Max(0, waitCursors - 1); }
            Apply();
        }

        public static void BeforeShowDialog()
        {
            lock (sync) { openDialogs++; }
            Apply();
        }

        public static void AfterShowDialog()
        {
            lock (sync) { openDialogs = Math.Max(0, openDialogs - 1); }
            Apply();
        }

        private static void Apply()
        {
            bool wait;
            lock (sync) { wait = waitCursors > 0 && openDialogs == 0; }

            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(Apply));
                return;
            }

            Mouse.OverrideCursor = wait ? Cursors.Wait : null;
        }
    }
}
