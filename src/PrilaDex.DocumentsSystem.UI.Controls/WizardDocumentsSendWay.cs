using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.Services;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Step of the send wizard that chooses how the documents go to the recipient chosen before: to a contractor
    /// by any possible way (the portal or an agreement first, or the individual agreement first), to the
    /// contractor's e-mail or to an address given here; saved to a folder (optionally with the document number in
    /// the file names).
    /// </summary>
    public class WizardDocumentsSendWay : UserControl
    {
        private readonly List<IDocument> documents;
        private readonly bool ownElectronic;
        private readonly GroupBox grpMain;
        private readonly RadioButton rbAnyWay;
        private readonly RadioButton rbAnyWayIndividual;
        private readonly RadioButton rbContractorEmail;
        private readonly RadioButton rbSpecificEmail;
        private readonly RadioButton rbFolder;
        private readonly TextBox txtEmail;
        private readonly TextBox txtFolder;
        private readonly Button btnFolder;
        private readonly CheckBox chkNumberInName;
        private EDocumentSendRecipient recipient = EDocumentSendRecipient.Unspecified;

        public WizardDocumentsSendWay(List<IDocument> documents, bool ownElectronic)
        {
            this.documents = documents ?? new List<IDocument>();
            this.ownElectronic = ownElectronic;

            grpMain = new GroupBox { Text = "Sposób wysyłki:", Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            rbAnyWay = _Option("dowolnym dostępnym sposobem (Biznes Portal, umowa)");
            rbAnyWayIndividual = _Option("dowolnym dostępnym sposobem, najpierw wg umowy indywidualnej");
            rbContractorEmail = _Option("na adres e-mail kontrahenta");
            rbSpecificEmail = _Option("na wskazany adres e-mail");
            txtEmail = new TextBox { Dock = DockStyle.Top, Enabled = false };
            rbFolder = _Option("do folderu");
            var folderPanel = new Panel { Dock = DockStyle.Top, Height = 24 };
            txtFolder = new TextBox { Dock = DockStyle.Fill, Enabled = false };
            btnFolder = new Button { Text = "...", Dock = DockStyle.Right, Width = 30, Enabled = false };
            btnFolder.Click += (s, e) =>
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        txtFolder.Text = dialog.SelectedPath;
            };
            folderPanel.Controls.Add(txtFolder);
            folderPanel.Controls.Add(btnFolder);
            chkNumberInName = new CheckBox { Text = "dodaj numer dokumentu do nazwy pliku", Dock = DockStyle.Top, AutoSize = true, Enabled = false };

            // Docked to the top in reverse order, so they show in the order of the options.
            foreach (Control control in new Control[] { chkNumberInName, folderPanel, rbFolder, txtEmail, rbSpecificEmail, rbContractorEmail, rbAnyWayIndividual, rbAnyWay })
                grpMain.Controls.Add(control);
            Controls.Add(grpMain);

            rbSpecificEmail.CheckedChanged += (s, e) => txtEmail.Enabled = rbSpecificEmail.Checked;
            rbFolder.CheckedChanged += (s, e) => txtFolder.Enabled = btnFolder.Enabled = chkNumberInName.Enabled = rbFolder.Checked;
        }

        /// <summary>The way chosen.</summary>
        public EDocumentSendWay Way
        {
            get
            {
                if (rbAnyWay.Visible && rbAnyWay.Checked) return EDocumentSendWay.ByAnyPossibleWay;
                if (rbAnyWayIndividual.Visible && rbAnyWayIndividual.Checked) return EDocumentSendWay.ByAnyPossibleWayWithIndividualPrefered;
                if (rbContractorEmail.Visible && rbContractorEmail.Checked) return EDocumentSendWay.ByEmailContractor;
                if (rbSpecificEmail.Visible && rbSpecificEmail.Checked) return EDocumentSendWay.ByEmailSpecific;
                if (rbFolder.Visible && rbFolder.Checked) return EDocumentSendWay.ToFolder;
                return EDocumentSendWay.Unspecified;
            }
        }

        /// <summary>The address given for sending to a given e-mail address.</summary>
        public string SpecificEmail => Way == EDocumentSendWay.ByEmailSpecific ? txtEmail.Text.Trim() : null;

        /// <summary>The folder given for saving to a folder.</summary>
        public string Folder => Way == EDocumentSendWay.ToFolder ? txtFolder.Text.Trim() : null;

        public bool AddDocumentNumberToFilename => Way == EDocumentSendWay.ToFolder && chkNumberInName.Checked;

        /// <summary>
        /// Shows the ways open to the recipient: a contractor gets the documents by any possible way (electronic
        /// own invoices only) or by e-mail; the tax office and the fiscal control by e-mail; saving to disk puts them
        /// in a folder.
        /// </summary>
        public void SetParameters(bool multiple, EDocumentSendRecipient sendRecipient)
        {
            recipient = sendRecipient;
            grpMain.Text = multiple ? "Sposób wysyłki dokumentów:" : "Sposób wysyłki dokumentu:";
            bool toContractor = recipient == EDocumentSendRecipient.ToContractor;
            bool toFile = recipient == EDocumentSendRecipient.ToFile;
            rbAnyWay.Visible = rbAnyWayIndividual.Visible = toContractor && ownElectronic;
            rbContractorEmail.Visible = toContractor;
            rbSpecificEmail.Visible = txtEmail.Visible = !toFile;
            rbFolder.Visible = txtFolder.Parent.Visible = chkNumberInName.Visible = toFile;

            RadioButton first = toFile ? rbFolder : toContractor ? (ownElectronic ? rbAnyWay : rbContractorEmail) : rbSpecificEmail;
            if (Way == EDocumentSendWay.Unspecified)
                first.Checked = true;
        }

        /// <summary>Next is refused without a way, without a valid address for a given e-mail, or without a folder.</summary>
        public bool AfterWizardNextClicked()
        {
            switch (Way)
            {
                case EDocumentSendWay.Unspecified:
                    Messenger.ShowWarning("Należy wybrać sposób wysyłki.");
                    return false;
                case EDocumentSendWay.ByEmailSpecific:
                    if (!_IsEmail(SpecificEmail))
                    {
                        Messenger.ShowWarning("Należy podać poprawny adres e-mail.");
                        return false;
                    }
                    return true;
                case EDocumentSendWay.ToFolder:
                    if (string.IsNullOrEmpty(Folder))
                    {
                        Messenger.ShowWarning("Należy wskazać folder.");
                        return false;
                    }
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Whether the documents (with the additional files chosen for them) can be saved in the folder: there must
        /// be something to save and the folder must exist, or be created when the user agrees.
        /// </summary>
        public bool CheckFolder(int additionalFilesCount)
        {
            if (documents.Count + additionalFilesCount == 0)
            {
                Messenger.ShowWarning("Brak plików do zapisania.");
                return false;
            }
            if (Directory.Exists(Folder))
                return true;
            if (Messenger.AskYesNo(string.Format("Folder {0} nie istnieje. Czy utworzyć go?", Folder)) != MessengerResult.Yes)
                return false;
            try
            {
                Directory.CreateDirectory(Folder);
                return true;
            }
            catch (Exception ex)
            {
                Messenger.ShowError(ex);
                return false;
            }
        }

        private static bool _IsEmail(string address)
        {
            if (string.IsNullOrEmpty(address))
                return false;
            try
            {
                return new MailAddress(address).Address == address;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static RadioButton _Option(string text) => new RadioButton { Text = text, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6, 3, 6, 3) };
    }
}
