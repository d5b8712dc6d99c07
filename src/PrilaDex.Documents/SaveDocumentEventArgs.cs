using System.Collections.Generic;
using System.ComponentModel;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document control asks for its document to be saved, with the messages its changes left for the
    /// document's history. The handler saving it sets Cancel and Result when the save fails.
    /// </summary>
    public class SaveDocumentEventArgs : CancelEventArgs
    {
        public SaveDocumentEventArgs(IDocument document, List<string> messages)
        {
            Document = document;
            Messages = messages;
        }

        public IDocument Document { get; }
        public List<string> Messages { get; }
        public IResult Result { get; set; }
    }
}
