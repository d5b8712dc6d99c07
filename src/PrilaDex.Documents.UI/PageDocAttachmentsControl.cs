/*
 * Shows the document's attachments in a list with a tool bar for adding, opening, saving,
 * replacing and deleting them. Setting Document fills the list and clears the change flag, and
 * every change afterwards goes through the same steps: the content-type lock lists are checked,
 * CheckDocumentOperationPermissions is asked through Allowed, the document is changed,
 * DocumentChanged is raised through OnDocumentChanged, and the list is filled again. The lock
 * lists are read each time a check runs, so items added to them take effect at the next button
 * refresh or action. Opening and saving write the attachment's content to a file on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The attachments page of a document: lists the document's attachments (less the hidden content
    /// types), opens or saves one, adds a file, replaces one's file and deletes some. Each change is
    /// first offered to CheckDocumentOperationPermissions, which may refuse it; attachments of a
    /// content type locked for editing or deleting are kept as they are, and a single-instance
    /// content type is added once only.
    /// </summary>
    public class PageDocAttachmentsControl : UserControl, IDocumentControl
    {
        /// <summary>
        /// Each list item's Tag is the IAttachment it shows. _changed is set by OnDocumentChanged
        /// and cleared by the Document setter and by SetDocumentUnchanged.
        /// </summary>
        private readonly ListView _list;
        private readonly ToolStripButton _add, _open, _saveAs, _replace, _delete;
        private IDocument _document;
        private bool _changed;

        public PageDocAttachmentsControl()
        {
            // The lists start empty and their setters are private, so callers configure the locks
            // by adding identifiers to these lists.
            SingleInstanceLockedContentTypes = new List<Guid>();
            EditLockedContentTypes = new List<Guid>();
            DeleteLockedContentTypes = new List<Guid>();
            HiddenContentTypes = new List<Guid>();

            _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            _list.Columns.Add("Nazwa", 250);
            _list.Columns.Add("Opis", 250);
            _list.Columns.Add("Rozmiar", 90, HorizontalAlignment.Right);
            _list.DoubleClick += (s, e) => OpenSelected();
            _list.SelectedIndexChanged += (s, e) => UpdateButtons();

            var tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            _add = new ToolStripButton("Dodaj", null, (s, e) => AddFile());
            _open = new ToolStripButton("Otwórz", null, (s, e) => OpenSelected());
            _saveAs = new ToolStripButton("Zapisz jako", null, (s, e) => SaveSelectedAs());
            _replace = new ToolStripButton("Zamień plik", null, (s, e) => ReplaceSelected());
            _delete = new ToolStripButton("Usuń", null, (s, e) => DeleteSelected());
            tools.Items.AddRange(new ToolStripItem[] { _add, _open, _saveAs, _replace, _delete });

            Controls.Add(_list);
            Controls.Add(tools);
            MinimumSize = new Size(400, 200);
            // Without a document and with no selection, this leaves every button disabled.
            UpdateButtons();
        }

        /// <summary>Asked before each change of the document's attachments.</summary>
        public event DocumentPermissions CheckDocumentOperationPermissions;

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        /// <summary>Content types (identifiers) of which the document may hold one attachment only.</summary>
        public List<Guid> SingleInstanceLockedContentTypes { get; private set; }

        /// <summary>Content types whose attachments may not be replaced.</summary>
        public List<Guid> EditLockedContentTypes { get; private set; }

        /// <summary>Content types whose attachments may not be deleted.</summary>
        public List<Guid> DeleteLockedContentTypes { get; private set; }

        /// <summary>Content types whose attachments are not listed.</summary>
        public List<Guid> HiddenContentTypes { get; private set; }

        public IDocument Document
        {
            get { return _document; }
            set
            {
                _document = value;
                // The flag is reset before the list is filled, so a newly set document always
                // starts out unchanged.
                _changed = false;
                FillList();
            }
        }

        public Size MinimalRequiredSize
        {
            get { return MinimumSize; }
        }

        public void SetDocumentUnchanged()
        {
            _changed = false;
        }

        public void ForceDocumentChanged()
        {
            // Raises DocumentChanged with no message and marks the page changed, even though no
            // attachment changed.
            OnDocumentChanged(null);
        }

        public IResult SavingValidate()
        {
            return new CResult("PageDocAttachmentsControl.SavingValidate");
        }

        /// <summary>Whether the attachments were changed since the document was set or marked unchanged.</summary>
        public bool Changed
        {
            get { return _changed; }
        }

        private static bool OfType(IAttachment attachment, List<Guid> contentTypes)
        {
            // An attachment with no content type, or one whose content type has no Id, never
            // matches any list, so it is never hidden or locked. Matching uses only the Guid part
            // of the identifier.
            return attachment.ContentType != null && attachment.ContentType.Id != null && contentTypes.Contains(attachment.ContentType.Id.GuidId);
        }

        private void FillList()
        {
            _list.BeginUpdate();
            try
            {
                _list.Items.Clear();
                if (_document != null && _document.Attachments != null)
                {
                    // Null entries and attachments of hidden content types are left out. They stay
                    // on the document and are not touched by the other actions, since those act
                    // only on listed items.
                    foreach (var attachment in _document.Attachments.Where(a => a != null && !OfType(a, HiddenContentTypes)))
                    {
                        var item = new ListViewItem(attachment.Name ?? string.Empty) { Tag = attachment };
                        item.SubItems.Add(attachment.Description ?? string.Empty);
                        // The size is shown with group separators of the current culture; for
                        // example, 1234567 is shown as "1,234,567" in an English culture.
                        item.SubItems.Add(attachment.Size.ToString("N0"));
                        _list.Items.Add(item);
                    }
                }
            }
            finally
            {
                _list.EndUpdate();
            }
            UpdateButtons();
        }

        private List<IAttachment> Selected
        {
            get { return _list.SelectedItems.Cast<ListViewItem>().Select(i => (IAttachment)i.Tag).ToList(); }
        }

        private void UpdateButtons()
        {
            var selected = Selected;
            _add.Enabled = _document != null;
            // Open and Save as need exactly one selected item. Replace also needs that item to be
            // outside the edit-locked types. Delete needs at least one item and is disabled as
            // soon as any selected item is delete-locked.
            _open.Enabled = _saveAs.Enabled = selected.Count == 1;
            _replace.Enabled = selected.Count == 1 && !OfType(selected[0], EditLockedContentTypes);
            _delete.Enabled = selected.Count > 0 && selected.All(a => !OfType(a, DeleteLockedContentTypes));
        }

        /// <summary>Offers the change to the handlers; false (with their message shown) when one refuses it.</summary>
        private bool Allowed(DocumentChangingAction action, IAttachment attachment)
        {
            // With no handler, every change is allowed. Otherwise all subscribed handlers receive
            // the same args object in turn, and the change is refused if Cancel is set when they
            // finish.
            var handler = CheckDocumentOperationPermissions;
            if (handler == null)
                return true;
            var args = new CancelDocumentOperationEventArgs(_document, action, attachment);
            handler(this, args);
            if (args.Cancel && !string.IsNullOrEmpty(args.CancelMessage))
                Messenger.ShowWarning(args.CancelMessage);
            return !args.Cancel;
        }

        private void OnDocumentChanged(string message)
        {
            _changed = true;
            var handler = DocumentChanged;
            if (handler != null)
                handler(this, new DocumentChangedEventArgs(_document, message));
        }

        private void AddFile()
        {
            if (_document == null)
                return;
            using (var dialog = new OpenFileDialog { CheckFileExists = true, Multiselect = false })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // The file's whole content is read into memory here, and the file name without its
                // folder becomes the attachment's name.
                var attachment = new AttachmentFile(dialog.FileName);
                // The single-instance rule is checked before the permission handlers, so a second
                // attachment of such a type is refused with this warning and the handlers are
                // never asked.
                if (OfType(attachment, SingleInstanceLockedContentTypes)
                    && _document.Attachments.Any(a => a != null && a.ContentType != null && a.ContentType.Equals(attachment.ContentType)))
                {
                    Messenger.ShowWarning("Dokument ma już załącznik tego rodzaju.");
                    return;
                }
                if (!Allowed(DocumentChangingAction.AddAttachment, attachment))
                    return;
                // The document is changed first and reported next. The list is then rebuilt so it
                // shows the new attachment.
                _document.AddAttachment(attachment);
                OnDocumentChanged("Dodano załącznik " + attachment.Name);
                FillList();
            }
        }

        private void ReplaceSelected()
        {
            var selected = Selected;
            // Repeats the button rules, so a locked attachment cannot be replaced.
            if (selected.Count != 1 || OfType(selected[0], EditLockedContentTypes))
                return;
            var attachment = selected[0];
            using (var dialog = new OpenFileDialog { CheckFileExists = true, Multiselect = false })
            {
                // The file is chosen before permission is asked, so closing the dialog raises no
                // permission check.
                if (dialog.ShowDialog(this) != DialogResult.OK || !Allowed(DocumentChangingAction.EditAttachment, attachment))
                    return;
                // For an Attachment, the Content setter copies the stream into memory, so the file
                // can be closed right after the assignment.
                using (var stream = File.OpenRead(dialog.FileName))
                    attachment.Content = stream;
                OnDocumentChanged("Zmieniono załącznik " + attachment.Name);
                FillList();
            }
        }

        private void DeleteSelected()
        {
            var selected = Selected;
            // Any delete-locked item in the selection cancels the whole deletion, matching the
            // button rule.
            if (selected.Count == 0 || selected.Any(a => OfType(a, DeleteLockedContentTypes)))
                return;
            // The user confirms once for the whole selection, but each attachment is still offered
            // to the handlers separately. A refused attachment is skipped and the rest are still
            // deleted, each raising its own DocumentChanged. The list is filled once, at the end.
            if (Messenger.AskYesNo(selected.Count == 1 ? "Czy usunąć wybrany załącznik?" : "Czy usunąć wybrane załączniki?") != MessengerResult.Yes)
                return;
            foreach (var attachment in selected)
            {
                if (!Allowed(DocumentChangingAction.DeleteAttachment, attachment))
                    continue;
                _document.RemoveAttachment(attachment);
                OnDocumentChanged("Usunięto załącznik " + attachment.Name);
            }
            FillList();
        }

        /// <summary>Writes the attachment to a temporary file and opens it with its program.</summary>
        private void OpenSelected()
        {
            var selected = Selected;
            if (selected.Count != 1 || selected[0].Content == null)
                return;
            // Each opening writes into a new folder named by a fresh Guid, so files opened earlier
            // with the same name are neither overwritten nor clashed with.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Path.GetFileName drops any folder part of the stored name, keeping the file inside
            // the new folder. An empty name falls back to a fixed file name.
            string path = Path.Combine(folder, string.IsNullOrEmpty(selected[0].Name) ? "zalacznik" : Path.GetFileName(selected[0].Name));
            Write(selected[0], path);
            Process.Start(path);
        }

        private void SaveSelectedAs()
        {
            var selected = Selected;
            if (selected.Count != 1 || selected[0].Content == null)
                return;
            // The dialog suggests the attachment's own name as the file name.
            using (var dialog = new SaveFileDialog { FileName = selected[0].Name })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Write(selected[0], dialog.FileName);
            }
        }

        private static void Write(IAttachment attachment, string path)
        {
            // File.Create replaces any existing file at the path. Copying starts from the stream's
            // current position; an Attachment's Content getter rewinds to the start first, so the
            // whole content is written.
            using (var target = File.Create(path))
                attachment.Content.CopyTo(target);
        }
    }
}
