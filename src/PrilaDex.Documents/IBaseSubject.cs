namespace PrilaDex.Documents
{
    /// <summary>
    /// A subject chosen for a document (contractor, person, employee, company): a document subject made
    /// from the subject's own data.
    /// </summary>
    public interface IBaseSubject : IDocumentSubject
    {
    }
}
