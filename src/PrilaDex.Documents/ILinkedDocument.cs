namespace PrilaDex.Documents
{
    /// <summary>A list item that stands for a document linked to another one; the document's type provider turns its Document into the full document.</summary>
    public interface ILinkedDocument
    {
        IDocument Document { get; }
    }
}
