using System;

namespace PrilaDex.Documents
{
    /// <summary>The document shown or worked on no longer exists (it was removed meanwhile).</summary>
    public class DocumentRemovedException : Exception
    {
        public DocumentRemovedException(string message) : base(message) { }
    }
}
