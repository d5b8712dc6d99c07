using System;

namespace PrilaDex.Documents
{
    /// <summary>A document type whose new documents are made in a control of its own (its Type).</summary>
    public interface IUIDocumentCreatable
    {
        bool CanCreateNewDocument { get; }
        Type NewDocumentControl { get; }
    }
}
