using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.UI
{
    /// <summary>
    /// The history tab of a document: the entries the documents system wrote for it (when and what), the
    /// latest first.
    /// </summary>
    public class DocumentHistoryControl : DocumentListPage
    {
        public DocumentHistoryControl() : base("Data", "Operacja")
        {
        }

        protected override IEnumerable<ListViewItem> Rows(IDocument document)
        {
            int key = DocumentKey(document);
            if (key == 0)
                return Enumerable.Empty<ListViewItem>();
            var history = new DataSetDocuments().DocumentsHistory;
            CResult.Verify(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(history, new CCondition(history.DocumentIdColumn, key))));
            return history.OrderByDescending(h => h.Date).Select(h => Row(h, h.Date.ToString("g"), h.Description)).ToList();
        }
    }
}
