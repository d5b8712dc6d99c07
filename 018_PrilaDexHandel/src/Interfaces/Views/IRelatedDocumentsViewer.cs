/*
 * Declares opening a related document from the document id, its table, the related document id and
 * a character id.
 */
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    public interface IRelatedDocumentsViewer
    {
        void OpenRelatedDocument(int docId, Tables docTableId, int relDocId, int characterId);
    }
}
