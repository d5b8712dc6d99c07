using System;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Interfaces.Views
{
    /// <summary>
    /// Stand-in for the WPF host's window that opens a related element (a document, a payment ...) of the one
    /// shown (the host program, which is not here): each request says so.
    /// </summary>
    public class RelatedElementsViewer : IRelatedElementsViewer
    {
        public void OpenRelatedElement(int elementId, RelatedElementType elementType) =>
            throw new NotSupportedException("Element powiązany otwiera okno programu głównego, którego tu nie ma.");
    }
}
