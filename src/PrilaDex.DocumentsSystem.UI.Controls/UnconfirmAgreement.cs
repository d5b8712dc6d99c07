/*
 * A fixed dialog that collects the withdrawal of an agreement's confirmation: an end date, a file
 * path and a description. The constructor builds the layout and creates the Attachment object. OK
 * runs _Accept, which checks the date against the agreement's start and fills that Attachment with
 * the file's name, the description, the file's bytes and a content type looked up by a fixed Guid.
 * _Accept closes the dialog with OK only after all these steps; the caller then reads Attachment
 * and EndDate.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.UI;
using PrilaDex.UI.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Withdrawing the confirmation of an agreement (the counterpart of ConfirmAgreement): the date the agreement
    /// ends and the file with the signed withdrawal, kept as an attachment of the agreement's content type. The end
    /// may not come before the agreement's start.
    /// </summary>
    public class UnconfirmAgreement : FormWithHelpCtrl
    {
        /// <summary>
        /// Only read here: its Number is shown, its ValidToDate seeds the picker, and its
        /// ValidFromDate bounds the end date.
        /// </summary>
        private readonly ISendingInvoicesAgreement agreement;
        private readonly DateTimePicker dateTimePicker;
        private readonly TextBox textBoxFile;
        private readonly TextBox textBoxDesc;
        private readonly ErrorProvider errorProvider;

        public UnconfirmAgreement(ISendingInvoicesAgreement agreement)
        {
            this.agreement = agreement;
            Text = "Wycofanie potwierdzenia umowy";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(480, 200);
            errorProvider = new ErrorProvider { ContainerControl = this };
            // Created up front and set nowhere else, so the property is not null for the caller
            // even after Cancel; _Accept fills this same object.
            Attachment = new AttachmentFile();

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.Controls.Add(new Label { Text = "Umowa nr:", AutoSize = true }, 0, 0);
            layout.Controls.Add(new Label { Text = agreement.Number, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold) }, 1, 0);
            layout.Controls.Add(new Label { Text = "Data zakończenia:", AutoSize = true }, 0, 1);
            dateTimePicker = new DateTimePicker { Value = agreement.ValidToDate ?? DateTime.Today };
            layout.Controls.Add(dateTimePicker, 1, 1);
            layout.Controls.Add(new Label { Text = "Plik:", AutoSize = true }, 0, 2);
            textBoxFile = new TextBox { Dock = DockStyle.Fill, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.FileSystem };
            layout.Controls.Add(textBoxFile, 1, 2);
            var btnBrowse = new Button { Text = "Przeglądaj..." };
            // The dialog only fills the box. The path may also be typed with file-system
            // completion, so _Accept cannot rely on the file existing.
            btnBrowse.Click += (s, e) =>
            {
                using (var ofd = new OpenFileDialog { Title = "Wybierz plik", Multiselect = false, CheckFileExists = true, CheckPathExists = true })
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        textBoxFile.Text = ofd.FileName;
            };
            layout.Controls.Add(btnBrowse, 2, 2);
            layout.Controls.Add(new Label { Text = "Opis:", AutoSize = true }, 0, 3);
            textBoxDesc = new TextBox { Dock = DockStyle.Fill };
            layout.Controls.Add(textBoxDesc, 1, 3);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            // Cancel closes the dialog through its DialogResult. OK has none, so the dialog stays
            // open until _Accept sets it, and a failed check keeps the form shown.
            var btCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            var btOK = new Button { Text = "OK" };
            btOK.Click += (s, e) => _Accept();
            buttons.Controls.Add(btCancel);
            buttons.Controls.Add(btOK);
            layout.Controls.Add(buttons, 0, 4);
            layout.SetColumnSpan(buttons, 3);
            Controls.Add(layout);
            AcceptButton = btOK;
            CancelButton = btCancel;
        }

        /// <summary>The file with the withdrawal.</summary>
        public IAttachmentFile Attachment { get; private set; }

        /// <summary>The day the agreement ends.</summary>
        public DateTime EndDate => dateTimePicker.Value.Date;

        private void _Accept()
        {
            // Only the dates are compared. An end on the start day passes even if the start
            // carries a time of day, and the day before is refused. Without a start date, any end
            // date passes.
            if (agreement.ValidFromDate.HasValue && EndDate < agreement.ValidFromDate.Value.Date)
            {
                errorProvider.SetError(dateTimePicker, "Data zakończenia nie może być wcześniejsza niż początek obowiązywania (" + agreement.ValidFromDate.Value.ToShortDateString() + ")");
                // Returning leaves DialogResult unset, so the form stays open with the error icon
                // next to the picker.
                return;
            }

            Attachment.Name = Path.GetFileName(textBoxFile.Text);
            Attachment.Description = textBoxDesc.Text;
            Symfonia.Common.StructTree.Struct.IElement element;
            // The content type is looked up before the file is read. A failed lookup keeps the
            // dialog open without a message, though Name and Description are already written.
            if (Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SendingInvoicesAgreement.Guid, out element).Error)
                return;
            if (File.Exists(textBoxFile.Text))
            {
                using (new WaitCursorScope(this))
                using (var file = new FileStream(textBoxFile.Text, FileMode.Open, FileAccess.Read))
                {
                    // The file is copied into memory so the FileStream can be closed at the end of
                    // the using block while the content stays readable. Rewinding to 0 lets the
                    // reader start from the first byte.
                    var memory = new MemoryStream();
                    file.CopyTo(memory);
                    memory.Seek(0, SeekOrigin.Begin);
                    Attachment.Content = memory;
                }
            }
            // A lookup that succeeds but returns no element leaves the content type null.
            Attachment.ContentType = element == null ? null : new AttachmentContentType(element.Id);
            DialogResult = DialogResult.OK;
        }
    }
}
