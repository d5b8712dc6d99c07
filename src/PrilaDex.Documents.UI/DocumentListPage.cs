using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Documents.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// A document's tab that lists some of its data (links, subjects, linked documents, history) with a
    /// tool bar. Each change is first offered to CheckDocumentOperationPermissions, which may refuse it, and
    /// is then reported as a change of the document.
    /// </summary>
    public abstract class DocumentListPage : UserControl, IDocumentControl
    {
        protected readonly ListView list;
        protected readonly ToolStrip tools;
        private IDocument document;

        protected DocumentListPage(params string[] columns)
        {
            list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            foreach (string column in columns)
                list.Columns.Add(column, 200);
            list.SelectedIndexChanged += (s, e) => UpdateButtons();
            tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            Controls.Add(list);
            Controls.Add(tools);
            MinimumSize = new Size(400, 200);
        }

        /// <summary>Asked before each change of the document made on this tab.</summary>
        public event DocumentPermissions CheckDocumentOperationPermissions;

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public IDocument Document
        {
            get { return document; }
            set
            {
                document = value;
                Fill();
            }
        }

        /// <summary>Lists the rows of the document again.</summary>
        protected void Fill()
        {
            list.BeginUpdate();
            try
            {
                list.Items.Clear();
                if (document != null)
                    foreach (ListViewItem item in Rows(document))
                        list.Items.Add(item);
            }
            finally
            {
                list.EndUpdate();
            }
            UpdateButtons();
        }

        /// <summary>The rows of the document; the tag of each is the object it shows.</summary>
        protected abstract IEnumerable<ListViewItem> Rows(IDocument document);

        protected virtual void UpdateButtons()
        {
        }

        protected List<object> Selected => list.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList();

        protected static ListViewItem Row(object tag, params string[] texts)
        {
            ListViewItem item = new ListViewItem(texts.Length > 0 ? texts[0] ?? string.Empty : string.Empty) { Tag = tag };
            foreach (string text in texts.Skip(1))
                item.SubItems.Add(text ?? string.Empty);
            return item;
        }

        /// <summary>Offers the change to the handlers; false (with their message shown) when one refuses it.</summary>
        protected bool Allowed(DocumentChangingAction action, IAttachment attachment = null)
        {
            DocumentPermissions handler = CheckDocumentOperationPermissions;
            if (handler == null || document == null)
                return document != null;
            var args = new CancelDocumentOperationEventArgs(document, action, attachment);
            handler(this, args);
            if (args.Cancel && !string.IsNullOrEmpty(args.CancelMessage))
                Messenger.ShowWarning(args.CancelMessage);
            return !args.Cancel;
        }

        protected void Changed(string message)
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(document, message));
            Fill();
        }

        /// <summary>The document's key in the repository (0 for a document not saved yet).</summary>
        protected static int DocumentKey(IDocument document)
        {
            if (document?.Id == null || document.Id.IsEmpty)
                return 0;
            if (document.Id.IntId != 0)
                return document.Id.IntId;
            var documents = new DataSetDocuments().Documents;
            CResult.Verify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(documents, new CCondition(documents.GuidColumn, document.Id.GuidId))));
            return documents.Count == 0 ? 0 : documents[0].Id;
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
            return new CResult("DocumentListPage.SavingValidate");
        }
    }
}
