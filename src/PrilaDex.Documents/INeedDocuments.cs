using System;

namespace PrilaDex.Documents
{
    /// <summary>A document control that asks its host to choose documents.</summary>
    public interface INeedDocuments
    {
        event EventHandler<NeedDocumentsEventArgs> NeedDocuments;
    }
}
