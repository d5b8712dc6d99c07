using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Documents;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.ViewLayer
{
    /// <summary>
    /// The details page of a document: its type, number, issue date and description, the last three
    /// editable. An edit is written to the document at once and reported as a change of the document. The
    /// page of a document type adds rows of its own (AddRow/AddInfoRow) and fills them in ShowDocument.
    /// Its MinimumSize grows with the rows, so the hosting tab scrolls rather than clips.
    /// </summary>
    public class CustomPage : UserControl, IDocumentControl
    {
        private readonly TableLayoutPanel table;
        private readonly Label type;
        private readonly TextBox number;
        private readonly DateTimePicker issueDate;
        private readonly TextBox description;
        private IDocument document;
        private bool loading;

        public CustomPage()
        {
            table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(table);
            MinimumSize = new Size(450, 10);

            type = AddInfoRow("Typ dokumentu");
            number = new TextBox { Dock = DockStyle.Fill };
            number.TextChanged += (s, e) => Edited(d => d.Number = number.Text);
            AddRow("Numer", number);
            issueDate = new DateTimePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short, Width = 150 };
            issueDate.ValueChanged += (s, e) => Edited(d => d.IssueDate = issueDate.Checked ? issueDate.Value.Date : (DateTime?)null);
            AddRow("Data wystawienia", issueDate);
            description = new TextBox { Dock = DockStyle.Fill, Multiline = true, Height = 60, ScrollBars = ScrollBars.Vertical };
            description.TextChanged += (s, e) => Edited(d => d.Description = description.Text);
            AddRow("Opis", description);
        }

        /// <summary>Adds a captioned row holding the control.</summary>
        protected void AddRow(string caption, Control control)
        {
            int row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) }, 0, row);
            table.Controls.Add(control, 1, row);
            MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + Math.Max(control.Height, 20) + 8);
        }

        /// <summary>Adds a captioned row that shows a value of the document.</summary>
        protected Label AddInfoRow(string caption)
        {
            Label value = new Label { AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) };
            AddRow(caption, value);
            return value;
        }

        protected static string YesNo(bool value) => value ? "Tak" : "Nie";

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public IDocument Document
        {
            get { return document; }
            set
            {
                document = value;
                loading = true;
                try
                {
                    type.Text = value?.DocumentsType?.Name ?? string.Empty;
                    number.Text = value?.Number ?? string.Empty;
                    issueDate.Checked = value?.IssueDate != null;
                    if (value?.IssueDate != null)
                        issueDate.Value = value.IssueDate.Value;
                    description.Text = value?.Description ?? string.Empty;
                    ShowDocument(value);
                }
                finally
                {
                    loading = false;
                }
            }
        }

        /// <summary>Fills the rows the page of a document type has added.</summary>
        protected virtual void ShowDocument(IDocument value)
        {
        }

        private void Edited(Action<IDocument> write)
        {
            if (loading || document == null)
                return;
            write(document);
            ForceDocumentChanged();
        }

        public void SetDocumentUnchanged()
        {
        }

        public void ForceDocumentChanged()
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(document));
        }

        public Size MinimalRequiredSize => MinimumSize;

        public IResult SavingValidate()
        {
            CResult result = new CResult("CustomPage.SavingValidate");
            if (!ValidateChildren())
                result.Add(new Exception("Dokument zawiera błędy."));
            return result;
        }
    }
}
