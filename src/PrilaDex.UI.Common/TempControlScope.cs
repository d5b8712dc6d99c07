using System;
using System.Windows.Forms;

namespace PrilaDex.UI.Common
{
    /// <summary>
    /// A scope in which UI work that needs a parent window (a print preview, a browser) gets the scope's own
    /// hidden control, and which tells whether the work was started by the module that owns the documents (so
    /// that its own links to them do not block it). Outside any scope a hidden control of the process serves.
    /// <c>using (new TempControlScope(true)) { ... }</c>; scopes nest, disposing one puts back the former.
    /// </summary>
    public sealed class TempControlScope : IDisposable
    {
        [ThreadStatic]
        private static TempControlScope current;
        private static Control shared;

        private readonly TempControlScope previous;
        private readonly Control control;
        private readonly bool createdByOwnerModule;
        private bool disposed;

        public TempControlScope(bool createdByOwnerModule)
        {
            this.createdByOwnerModule = createdByOwnerModule;
            control = new Form { ShowInTaskbar = false, Visible = false, FormBorderStyle = FormBorderStyle.None };
            previous = current;
            current = this;
        }

        /// <summary>The control of the innermost scope, or the process's hidden control outside any scope.</summary>
        public static Control ScopeControl
        {
            get
            {
                if (current != null)
                    return current.control;
                return shared ?? (shared = new Form { ShowInTaskbar = false, Visible = false, FormBorderStyle = FormBorderStyle.None });
            }
        }

        /// <summary>Whether the innermost scope was started by the module that owns the documents.</summary>
        public static bool CreatedByOwnerModule => current != null && current.createdByOwnerModule;

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (current == this)
                current = previous;
            control.Dispose();
        }
    }

    /// <summary>The program's main window (WinForms hosts): print previews and browsers are parented to it when it is open.</summary>
    public class MainApplicationForm : PrilaDex.UI.Forms.FormWithHelpCtrl
    {
    }
}
