/*
 * Shows the documents that this document links to in the repository. It reads the link rows by the
 * document's key and loads each linked document, one by one.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.Documents.Services;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The linked documents tab of a document: the documents it links to in the repository (number, issue
    /// date, description).
    /// </summary>
    public class PageDocSubDocsControl : DocumentListPage
    {
        public PageDocSubDocsControl() : base("Numer", "Data wystawienia", "Opis")
        {
        }

        protected override IEnumerable<ListViewItem> Rows(IDocument document)
        {
            // An unsaved document (key 0) lists nothing and sends no query. Because this is an
            // iterator, the reads only happen when Fill enumerates the rows.
            int key = DocumentKey(document);
            if (key == 0)
                yield break;
            var links = new DataSetDocuments().DocumentsLinks;
            CResult.Verify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(links, new CCondition(links.Document1IdColumn, key))));
            foreach (DataSetDocuments.DocumentsLinksRow link in links)
            {
                // Link rows whose document is not returned are skipped. The Tag of each row is the
                // loaded linked document.
                CResult.Verify(FDocuments.GetDocument(new CIdentifier(link.Document2Id, System.Guid.Empty), out IDocument linked));
                if (linked != null)
                    yield return Row(linked, linked.Number, linked.IssueDate?.ToShortDateString(), linked.Description);
            }
        }
    }
}
