using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The document window of one document type: a tab control whose first tab holds the details page and
    /// whose further tabs (attachments, links, subjects, linked documents, history) the type's control adds.
    /// The document set here is handed to every document control on the tabs, their changes are passed on as
    /// this control's, and saving asks each of them. A document that carries the read-only indicator (a
    /// dimension of the type's classifications set for the document) refuses changes through CheckReadonly.
    /// </summary>
    public class DocumentTabControl : UserControl, IDocumentControl
    {
        protected TabControl tabControl1;
        private IDocument document;
        private readonly HashSet<IDocumentControl> hooked = new HashSet<IDocumentControl>();

        public DocumentTabControl()
        {
            tabControl1 = new TabControl { Dock = DockStyle.Fill, Name = "tabControl1" };
            tabControl1.TabPages.Add(new TabPage("Szczegóły") { AutoScroll = true });
            Controls.Add(tabControl1);
        }

        /// <summary>The dimension (Guid) whose value set on the document makes the document read-only.</summary>
        public Guid ReadOnlyFeatureIndicator { get; set; }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public IDocument Document
        {
            get { return document; }
            set
            {
                document = value;
                foreach (IDocumentControl page in Pages())
                {
                    if (hooked.Add(page))
                        page.DocumentChanged += (s, e) => DocumentChanged?.Invoke(this, e);
                    page.Document = value;
                }
                OnDocumentSet();
            }
        }

        /// <summary>Called each time a document is set, after the tabs have it.</summary>
        public virtual void OnDocumentSet()
        {
        }

        public void SetDocumentUnchanged()
        {
            foreach (IDocumentControl page in Pages())
                page.SetDocumentUnchanged();
        }

        public void ForceDocumentChanged()
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(document));
        }

        /// <summary>The largest size a tab's page needs, with room for the tab headers.</summary>
        public Size MinimalRequiredSize
        {
            get
            {
                Size size = Size.Empty;
                foreach (IDocumentControl page in Pages())
                {
                    Size s = page.MinimalRequiredSize;
                    size = new Size(Math.Max(size.Width, s.Width), Math.Max(size.Height, s.Height));
                }
                return new Size(size.Width + 8, size.Height + tabControl1.ItemSize.Height + 8);
            }
        }

        public IResult SavingValidate()
        {
            CResult result = new CResult("DocumentTabControl.SavingValidate");
            foreach (IDocumentControl page in Pages())
                result.Check(page.SavingValidate());
            return result;
        }

        /// <summary>
        /// Permission handler of the tabs: refuses any change of a document that carries the read-only
        /// indicator.
        /// </summary>
        public void CheckReadonly(object source, CancelDocumentOperationEventArgs e)
        {
            if (e.Cancel)
                return;
            if (IsReadOnly(e.Document ?? document))
                e.CancelEvent("Dokument jest tylko do odczytu.");
        }

        /// <summary>
        /// Whether the document's value of the indicator dimension is set: its feature of that dimension (read from
        /// the table of the type's classification that holds the dimension).
        /// </summary>
        protected virtual bool IsReadOnly(IDocument doc)
        {
            if (ReadOnlyFeatureIndicator == Guid.Empty || doc == null || doc.Id == null || doc.Id.IsEmpty)
                return false;
            IDocumentFeature feature = doc.Features?.FirstOrDefault(f => f.Id != null && f.Id.GuidId == ReadOnlyFeatureIndicator);
            if (feature == null || feature.Value == null)
                return false;
            return !(feature.Value is bool b) || b;
        }

        private IEnumerable<IDocumentControl> Pages()
        {
            foreach (TabPage tab in tabControl1.TabPages)
                foreach (Control c in tab.Controls)
                    if (c is IDocumentControl page)
                        yield return page;
        }
    }
}
