using System.Windows.Forms;
using PrilaDex.UI;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Last step of creating a document from unknown files: tells whether the document was created, and once it
    /// is, lets the user open it (the show-details handler).
    /// </summary>
    public class WizPerformDetails : UserControl, IWizardDetails
    {
        private readonly NotifyEventHandler showDetails;
        private readonly Label lblInfo;
        private readonly Button btnShow;
        private IResult resError;

        public WizPerformDetails(NotifyEventHandler showDetailsHandler)
        {
            showDetails = showDetailsHandler;
            lblInfo = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
            btnShow = new Button { Text = "Pokaż dokument", AutoSize = true, Dock = DockStyle.Top, Enabled = false };
            btnShow.Click += (s, e) => showDetails?.Invoke();
            Controls.Add(btnShow);
            Controls.Add(lblInfo);
        }

        /// <summary>The error of the creation, shown instead of the finished text.</summary>
        public IResult ResError
        {
            set
            {
                resError = value;
                if (resError != null && resError.Error)
                {
                    if (InvokeRequired)
                        Invoke(new MethodInvoker(_ShowError));
                    else
                        _ShowError();
                }
            }
        }

        public void ShowPerform()
        {
            lblInfo.Text = "Trwa tworzenie dokumentu...";
            btnShow.Enabled = false;
        }

        public void FinishPerform()
        {
            if (resError != null && resError.Error)
            {
                _ShowError();
                return;
            }
            lblInfo.Text = "Dokument został utworzony.";
            btnShow.Enabled = showDetails != null;
        }

        public Control GetControl() => this;

        private void _ShowError()
        {
            lblInfo.Text = "Nie udało się utworzyć dokumentu.";
            btnShow.Enabled = false;
        }
    }
}
