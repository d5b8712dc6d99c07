using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Controls;

namespace PrilaDex.Sign.UI.Forms
{
    /// <summary>
    /// Dialog asking how to sign: the sign (e-signature or e-seal, as the parameters say) and what is
    /// signed, through the wizard's sign selection step. OK closes it only when the step validates;
    /// SigningData then holds the choice.
    /// </summary>
    public class FormSigningSettings : Form
    {
        private readonly WizSelectSign selectSign;

        public FormSigningSettings(bool chooseSelection, bool chooseSign)
        {
            Text = "Ustawienia podpisywania";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;

            selectSign = new WizSelectSign(chooseSelection, chooseSign) { Dock = DockStyle.Fill };

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += (s, e) =>
            {
                if (!selectSign.AfterWizardNextClicked())
                    return;
                SigningData = new SignDocumentData { Sign = selectSign.SelectedSign, Selection = selectSign.Selection };
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            Controls.Add(selectSign);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(selectSign.Width, selectSign.Height + buttons.PreferredSize.Height);
        }

        /// <summary>The sign and the selection chosen; null until OK is accepted.</summary>
        public ISignable SigningData { get; private set; }
    }
}
