using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;
using ContentTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements;
using DocumentsTypesRoot = PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// First step of creating a document from unknown files: the type of the document to create (among the types
    /// that have a control to create their documents) and what each file is to the new document (the original
    /// document, its visualisation, its data, or a plain file). Next hands the type to the details step and
    /// preselects the source's subject there.
    /// </summary>
    public class WizSelectFiles2Document : UserControl
    {
        private readonly List<IAttachment> files;
        private readonly WizCreateDocDetails details;
        private readonly IDocumentSubject subject;
        private readonly ComboBox cmbType;
        private readonly DataGridView grdFiles;
        private readonly List<IDocumentsType> types = new List<IDocumentsType>();

        private static readonly KeyValuePair<Guid, string>[] contentTypes =
        {
            new KeyValuePair<Guid, string>(ContentTypes.OriginalDocument.Guid, "Dokument"),
            new KeyValuePair<Guid, string>(ContentTypes.DocumentVisualisation.Guid, "Wizualizacja dokumentu"),
            new KeyValuePair<Guid, string>(ContentTypes.DocumentData.Guid, "Dane dokumentu"),
            new KeyValuePair<Guid, string>(Guid.Empty, "Plik")
        };

        public WizSelectFiles2Document(List<IAttachment> files, WizCreateDocDetails details, IDocumentSubject subject)
        {
            this.files = files ?? new List<IAttachment>();
            this.details = details;
            this.subject = subject;

            var lblType = new Label { Text = "Typ tworzonego dokumentu:", Dock = DockStyle.Top, AutoSize = true };
            cmbType = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            var lblFiles = new Label { Text = "Pliki:", Dock = DockStyle.Top, AutoSize = true };
            grdFiles = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grdFiles.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Plik", ReadOnly = true });
            var contentColumn = new DataGridViewComboBoxColumn { HeaderText = "Zawartość", ValueType = typeof(Guid), ValueMember = "Key", DisplayMember = "Value" };
            contentColumn.DataSource = contentTypes.ToList();
            grdFiles.Columns.Add(contentColumn);

            for (int i = 0; i < this.files.Count; i++)
            {
                IAttachment file = this.files[i];
                // The first file is taken for the document itself, the others for plain files.
                grdFiles.Rows.Add(file.Name, i == 0 ? ContentTypes.OriginalDocument.Guid : Guid.Empty);
            }

            Controls.Add(grdFiles);
            Controls.Add(lblFiles);
            Controls.Add(cmbType);
            Controls.Add(lblType);

            _LoadTypes(new CIdentifier(DocumentsTypesRoot.Guid));
            cmbType.DisplayMember = nameof(IDocumentsType.Name);
            cmbType.DataSource = types;
        }

        /// <summary>The type of the document to create.</summary>
        public IDocumentsType SelectedDocumentsType => cmbType.SelectedItem as IDocumentsType;

        /// <summary>The files with what each is to the new document (Guid.Empty: a plain file).</summary>
        public Dictionary<IAttachment, Guid> newContentTypesGuids { get; private set; }

        public bool AfterWizardNextClicked()
        {
            if (SelectedDocumentsType == null)
            {
                Messenger.ShowWarning("Należy wybrać typ tworzonego dokumentu.");
                return false;
            }

            var chosen = new Dictionary<IAttachment, Guid>();
            for (int i = 0; i < files.Count; i++)
                chosen[files[i]] = (Guid)grdFiles.Rows[i].Cells[1].Value;
            if (chosen.Count(c => c.Value == ContentTypes.OriginalDocument.Guid) != 1)
            {
                Messenger.ShowWarning("Dokładnie jeden z plików należy oznaczyć jako 'Dokument'.");
                return false;
            }
            newContentTypesGuids = chosen;

            details.DocType = SelectedDocumentsType;
            if (subject != null)
                details.PreselectDocumentSubject(subject, false);
            return true;
        }

        /// <summary>The types under the parent (all levels) whose documents can be created here.</summary>
        private void _LoadTypes(IIdentifier parentId)
        {
            IEnumerable<IDocumentsType> nested = null;
            if (FDocumentsTypes.GetNestedDocumentsTypes(parentId, ref nested).Error || nested == null)
                return;
            foreach (IDocumentsType type in nested)
            {
                if (type is IUIDocumentCreatable creatable && creatable.CanCreateNewDocument && creatable.NewDocumentControl != null)
                    types.Add(type);
                _LoadTypes(type.Id);
            }
        }
    }
}
