/*
 * Lists the document's Link attachments, whose Name holds a path kept outside the repository. Each
 * addition or removal is offered to the base Allowed check and then reported through Changed,
 * which also refills the list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The links tab of a document: its link attachments (paths of files kept outside the repository), which
    /// can be added, opened and removed.
    /// </summary>
    public class PageDocLinksControl : DocumentListPage
    {
        private readonly ToolStripButton add, open, delete;

        public PageDocLinksControl() : base("Ścieżka", "Opis")
        {
            add = new ToolStripButton("Dodaj", null, (s, e) => AddLink());
            open = new ToolStripButton("Otwórz", null, (s, e) => OpenSelected());
            delete = new ToolStripButton("Usuń", null, (s, e) => DeleteSelected());
            tools.Items.AddRange(new ToolStripItem[] { add, open, delete });
            list.DoubleClick += (s, e) => OpenSelected();
        }

        protected override IEnumerable<ListViewItem> Rows(IDocument document)
        {
            // A document with no attachment list shows no rows. Only attachments of the Link type
            // appear here, with the path in the first column.
            return (document.Attachments ?? new List<IAttachment>()).Where(a => a != null && a.Type == AttachmentType.Link)
                .Select(a => Row(a, a.Name, a.Description));
        }

        protected override void UpdateButtons()
        {
            add.Enabled = Document != null;
            open.Enabled = Selected.Count == 1;
            delete.Enabled = Selected.Count > 0;
        }

        private void AddLink()
        {
            // CheckFileExists is off, so the user may also type a path to a file that does not
            // exist.
            using (var dialog = new OpenFileDialog { CheckFileExists = false })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // The link has no content type and no content; it is only the chosen path.
                var link = new Attachment(AttachmentType.Link, dialog.FileName, null, null);
                if (!Allowed(DocumentChangingAction.AddAttachment, link))
                    return;
                Document.AddAttachment(link);
                Changed("Dodano powiązanie " + link.Name);
            }
        }

        private void OpenSelected()
        {
            // The path is handed to the shell, which opens it with the program registered for it.
            if (Selected.Count == 1 && Selected[0] is IAttachment link && !string.IsNullOrEmpty(link.Name))
                Process.Start(new ProcessStartInfo(link.Name) { UseShellExecute = true });
        }

        private void DeleteSelected()
        {
            // The first refused link stops the loop, so it and the links after it are kept.
            // Selected was copied into a list beforehand, so the refill done by Changed does not
            // disturb this loop.
            foreach (IAttachment link in Selected.Cast<IAttachment>())
            {
                if (!Allowed(DocumentChangingAction.DeleteAttachment, link))
                    return;
                Document.RemoveAttachment(link);
                Changed("Usunięto powiązanie " + link.Name);
            }
        }
    }
}
