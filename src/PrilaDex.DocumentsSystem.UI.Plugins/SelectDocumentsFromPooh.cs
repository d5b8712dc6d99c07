/*
 * Modal picker for documents held on the exchange portal. On load it asks
 * FortePoohService.GetAvailableDocuments for the list and shows one checkable row per document,
 * keeping the DocumentMetadata object in the row's Tag. When the window closes, the ticked rows'
 * Tag objects are copied into SelectedDocuments, but only if the dialog result is OK, so the
 * caller reads that list after ShowDialog returns. A failed read shows the result through
 * Messenger and ends the dialog with Cancel before any row is added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.UI.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>
    /// Window of the import from the exchange portal: lists the documents the portal holds for the company and
    /// not yet downloaded, and gives back those the user ticks (<see cref="SelectedDocuments"/>) when closed
    /// with OK.
    /// </summary>
    public class SelectDocumentsFromPooh : FormWithHelpCtrl
    {
        private readonly ListView lvDocuments;
        private readonly Button btnOk;
        private readonly Button btnCancel;

        public SelectDocumentsFromPooh()
        {
            Text = "Wybierz dokumenty do pobrania";
            Icon = Messenger.OpeningWindowIcon;
            // No icon is shown in the title bar when Messenger supplies none.
            ShowIcon = Icon != null;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(640, 400);

            lvDocuments = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                CheckBoxes = true,
                FullRowSelect = true,
                HideSelection = false
            };
            lvDocuments.Columns.Add("Plik", 220);
            lvDocuments.Columns.Add("NIP nadawcy", 110);
            lvDocuments.Columns.Add("Status", 80);
            lvDocuments.Columns.Add("Uwagi", 200);

            // The DialogResult on each button closes a modal window with that result, and
            // AcceptButton and CancelButton map Enter and Escape to these buttons.
            btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Padding = new Padding(4) };
            // Right-to-left flow puts Cancel, added first, at the far right and OK to its left.
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            Controls.Add(lvDocuments);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The ticked documents (empty until the window is closed with OK).</summary>
        public List<DocumentMetadata> SelectedDocuments { get; } = new List<DocumentMetadata>();

        /// <summary>Reads the portal's documents; when the portal refuses, shows why and closes.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            List<DocumentMetadata> documents;
            IResult result = FortePoohService.GetAvailableDocuments(false, out documents);
            if (result.Error)
            {
                Messenger.ShowResult(result);
                // Setting DialogResult on a window shown modally closes it, so the list stays
                // empty.
                DialogResult = DialogResult.Cancel;
                return;
            }
            // A null list from the service is treated as an empty one.
            foreach (DocumentMetadata document in documents ?? new List<DocumentMetadata>())
            {
                // The cells follow the column order: file, sender NIP, status, note. Tag carries
                // the metadata back at close.
                var item = new ListViewItem(new[] { document.Name, document.SenderNIP, document.Status.ToString(), document.AdditionalNote }) { Tag = document };
                lvDocuments.Items.Add(item);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cleared on every close, so closing with Cancel leaves no earlier selection behind.
            SelectedDocuments.Clear();
            if (DialogResult == DialogResult.OK)
                foreach (ListViewItem item in lvDocuments.CheckedItems)
                    SelectedDocuments.Add((DocumentMetadata)item.Tag);
        }
    }
}
