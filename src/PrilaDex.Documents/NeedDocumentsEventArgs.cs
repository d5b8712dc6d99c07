using System;
using System.Collections.Generic;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document control asks the user to choose documents (to link them); the handler answers in
    /// Documents (left null when the choice is cancelled).
    /// </summary>
    public class NeedDocumentsEventArgs : EventArgs
    {
        public List<IDocument> Documents { get; set; }
    }
}
