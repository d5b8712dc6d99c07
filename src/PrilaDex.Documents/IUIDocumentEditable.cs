using System;

namespace PrilaDex.Documents
{
    /// <summary>A document type whose documents are shown and edited in a control of its own (its Type).</summary>
    public interface IUIDocumentEditable
    {
        bool CanEditDocument { get; }
        Type DocumentControl { get; }
    }
}
