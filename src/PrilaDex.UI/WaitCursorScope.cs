using System;
using System.Windows.Forms;

namespace PrilaDex.UI
{
    /// <summary>
    /// Shows the wait cursor over a control (and the application) for the life of the scope:
    /// <c>using (new WaitCursorScope(this)) { ... }</c>. Disposing restores what was there before.
    /// </summary>
    public sealed class WaitCursorScope : IDisposable
    {
        private readonly Control _control;
        private readonly bool _controlUsedWaitCursor;
        private readonly Cursor _previousCursor;
        private bool _disposed;

        public WaitCursorScope(Control control)
        {
            _control = control;
            _previousCursor = Cursor.Current;
            if (_control != null)
            {
                _controlUsedWaitCursor = _control.UseWaitCursor;
                _control.UseWaitCursor = true;
            }
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            if (_control != null && !_control.IsDisposed)
                _control.UseWaitCursor = _controlUsedWaitCursor;
            Cursor.Current = _previousCursor ?? Cursors.Default;
        }
    }
}
