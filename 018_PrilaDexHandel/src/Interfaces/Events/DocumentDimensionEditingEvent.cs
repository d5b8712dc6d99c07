/*
 * Defines a Prism pub/sub event whose payload reports a change in the dimension-editing state of a
 * document. The payload names the document by id and base type and says whether it should be
 * opened with a lock.
 */
using Prism.Events;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Events
{
    public class DocumentDimensionEditingData
    {
        public DocumentDimensionChangeState State { get; set; }
        public int DocumentId { get; set; }
        public DocumentBaseTypeEnum DocumentType { get; set; }
        public bool OpenWithLock { get; set; }

        /// <summary>
        /// Leaves every property at its type default, for example DocumentId 0 and OpenWithLock
        /// false, so the values must be assigned afterwards.
        /// </summary>
        public DocumentDimensionEditingData()
        {
        }

        public DocumentDimensionEditingData(
            DocumentDimensionChangeState state, int documentId, 
            DocumentBaseTypeEnum documentType, bool openWithLock)
        {
            State = state;
            DocumentId = documentId;
            DocumentType = documentType;
            OpenWithLock = openWithLock;
        }
    }
    
    public class DocumentDimensionEditingEvent : PubSubEvent<DocumentDimensionEditingData>
    {
    }
}
