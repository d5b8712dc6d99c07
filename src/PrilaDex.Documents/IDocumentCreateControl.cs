using System.Windows.Forms;

namespace PrilaDex.Documents
{
    /// <summary>
    /// The step of a wizard that makes a new document of one type: the control that asks for its
    /// first data, the document it makes, checking what was given, and choosing a subject ahead
    /// (lockChange keeps it from being changed).
    /// </summary>
    public interface IDocumentCreateControl
    {
        IDocument Document { get; }
        Control NewDocumentControl { get; }
        bool Validate();
        void PreselectSubject(IDocumentSubject documentSubject, bool lockChange);
    }
}
