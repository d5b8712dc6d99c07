/*
 * Lists the document's subjects and removes the selected ones from Document.Subjects. Each removal
 * first passes the base Allowed check and is then reported through Changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The subjects tab of a document: its subjects (kind, identifier, role), of which some can be removed.
    /// </summary>
    public class PageDocSubjectsControl : DocumentListPage
    {
        private readonly ToolStripButton delete;

        public PageDocSubjectsControl() : base("Rodzaj", "Identyfikator", "Rola")
        {
            delete = new ToolStripButton("Usuń", null, (s, e) => DeleteSelected());
            tools.Items.Add(delete);
        }

        protected override IEnumerable<ListViewItem> Rows(IDocument document)
        {
            // Null subjects are skipped. A missing Id or Role shows an empty cell, since Row
            // replaces null texts with empty strings.
            return (document.Subjects ?? new List<IDocumentSubject>()).Where(s => s != null)
                .Select(s => Row(s, s.Kind.ToString(), s.Id?.ToString(), s.Role?.Id?.ToString()));
        }

        protected override void UpdateButtons()
        {
            delete.Enabled = Selected.Count > 0;
        }

        private void DeleteSelected()
        {
            foreach (IDocumentSubject subject in Selected.Cast<IDocumentSubject>())
            {
                // Permission is asked once per subject, with no attachment passed. The first
                // refusal stops the loop and keeps the remaining subjects. Because Selected was
                // copied before the loop, the refill done by Changed does not affect it.
                if (!Allowed(DocumentChangingAction.DeleteSubject))
                    return;
                Document.Subjects.Remove(subject);
                Changed("Usunięto podmiot dokumentu");
            }
        }
    }
}
