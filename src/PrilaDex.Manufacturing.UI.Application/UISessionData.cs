using System.Collections;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Core.Application;

namespace PrilaDex.Manufacturing.UI.Application
{
    /// <summary>
    /// The manufacturing session as the WinForms front end sees it (UIGlobals.UISession): the core
    /// session (connections, user, parameters, container) plus the main window, the status/progress
    /// line shown while long jobs run, the closing flags of the windows and the loaded extension
    /// libraries that are offered the menu ids the module does not know.
    /// </summary>
    public class UISessionData : SessionData
    {
        private int progressDepth;

        /// <summary>The program's main (MDI parent) window.</summary>
        public Form UIMain { get; set; }

        /// <summary>Extension libraries; each gets ShowExtWindowFromMenu(menuID) for unknown ids.</summary>
        public IList ExtensionsLibraries { get; set; }

        /// <summary>Set by a window's closing handler to keep the program (or the window) open.</summary>
        public bool CancelClosing { get; set; }

        /// <summary>True while the program closes all windows without asking.</summary>
        public bool ForceClose { get; set; }

        /// <summary>Text of the status line.</summary>
        public string StatusText { get; private set; } = string.Empty;

        /// <summary>True while a job started by StartProgress runs (nested calls count).</summary>
        public bool InProgress => progressDepth > 0;

        /// <summary>Shows a status text; with wait the wait cursor is shown until the next empty status.</summary>
        public void Status(string text, bool wait = false)
        {
            StatusText = text ?? string.Empty;
            Cursor.Current = wait && StatusText.Length > 0 ? Cursors.WaitCursor : (InProgress ? Cursors.WaitCursor : Cursors.Default);
            System.Windows.Forms.Application.DoEvents();
        }

        public void StartProgress(string text)
        {
            progressDepth++;
            StatusText = text ?? string.Empty;
            Cursor.Current = Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();
        }

        public void UpdateProgress(string text)
        {
            StatusText = text ?? string.Empty;
            System.Windows.Forms.Application.DoEvents();
        }

        public void StopProgress()
        {
            if (progressDepth > 0) progressDepth--;
            if (progressDepth == 0)
            {
                StatusText = string.Empty;
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
