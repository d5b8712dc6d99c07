using System;
using System.Windows.Forms;

namespace Symfonia.Common.UI.Controls
{
    /// <summary>
    /// Shows the given cursor (the wait cursor ...) for the application while the scope lasts:
    /// <c>using (new CursorScope(Cursors.WaitCursor)) { ... }</c>; disposing puts back the cursor there was.
    /// </summary>
    public sealed class CursorScope : IDisposable
    {
        private readonly Cursor previous;
        private bool disposed;

        public CursorScope(Cursor cursor)
        {
            previous = Cursor.Current;
            Cursor.Current = cursor;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Cursor.Current = previous;
        }
    }
}
