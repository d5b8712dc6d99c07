using System;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents.Services
{
    /// <summary>An action on documents was stopped (by a handler or a filter) before it finished.</summary>
    public class DocumentsActionCanceledException : Exception
    {
        public DocumentsActionCanceledException(string message) : base(message) { }
    }

    /// <summary>The user chose not to go on with getting (receiving, importing) a document.</summary>
    public class GettingDoumentUserAbortException : Exception
    {
        public GettingDoumentUserAbortException(string message) : base(message) { }
    }

    /// <summary>Warning that the documents limit (of the licence or the storage) is reached or near.</summary>
    public class DocumentsLimitWarning : SCTWarning
    {
        public DocumentsLimitWarning(string message) : base(message) { }
    }
}
