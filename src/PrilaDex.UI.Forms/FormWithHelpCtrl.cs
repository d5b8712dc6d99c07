using System.Windows.Forms;
using Symfonia.Common.UI.Controls;

namespace PrilaDex.UI.Forms
{
    /// <summary>
    /// Base dialog of the WinForms UI: a form that carries its own help provider, so that a caller
    /// can bind a help keyword to the form or to any control on it (F1 opens that topic).
    /// </summary>
    public class FormWithHelpCtrl : Form
    {
        private readonly SdcHelpProvider _helpProvider = new SdcHelpProvider();

        public FormWithHelpCtrl()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public HelpProvider HelpProvider
        {
            get { return _helpProvider; }
        }

        /// <summary>The keyword bound to the form itself (empty when none).</summary>
        public string HelpKeyWord
        {
            get { return _helpProvider.GetHelpKeyword(this) ?? string.Empty; }
            set
            {
                _helpProvider.SetHelpKeyword(this, value);
                _helpProvider.SetShowHelp(this, !string.IsNullOrEmpty(value));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _helpProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
