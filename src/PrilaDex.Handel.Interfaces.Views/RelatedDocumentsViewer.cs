using System;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    /// <summary>
    /// Stand-in for the WPF host's window that opens a document related to the one shown (the host program, which
    /// is not here): each request says so.
    /// </summary>
    public class RelatedDocumentsViewer : IRelatedDocumentsViewer
    {
        public void OpenRelatedDocument(int docId, Tables docTableId, int relDocId, int characterId) =>
            throw new NotSupportedException("Dokument powiązany otwiera okno programu głównego, którego tu nie ma.");
    }
}
