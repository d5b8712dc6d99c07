using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Podmiot dokumentu (kontrahent, firma, pracownik, urząd ...) w danej roli.
    /// </summary>
    public interface IDocumentSubject
    {
        IIdentifier Id { get; }
        SubjectKind Kind { get; }
        DocumentSubjectRole Role { get; set; }
        /// <summary>The name of the element the subject stands for (a contractor's name ...).</summary>
        string Name { get; }
    }

    /// <summary>
    /// Rodzaj podmiotu dokumentu.
    /// </summary>
    public enum SubjectKind
    {
        Contractor,
        ContractorSubject,
        Company,
        Person,
        Employee,
        TaxOffice
    }

    /// <summary>
    /// Rodzaje podmiotów, które typ dokumentów dopuszcza (suma rodzajów).
    /// </summary>
    [System.Flags]
    public enum SubjectKinds
    {
        None = 0,
        Contractor = 1,
        ContractorSubject = 2,
        Company = 4,
        Person = 8,
        Employee = 16,
        TaxOffice = 32,
        AllKinds = Contractor | ContractorSubject | Company | Person | Employee | TaxOffice
    }

    /// <summary>
    /// Rola podmiotu w dokumencie: element słownika ról, wskazany identyfikatorem.
    /// </summary>
    public class DocumentSubjectRole
    {
        public DocumentSubjectRole(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; }

        /// <summary>The role's name, as saved in the subject roles dictionary (its identifier's text while none is saved).</summary>
        public string Name
        {
            get
            {
                if (Id == null)
                    return null;
                Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(Id.GuidId, out var element);
                return element?.Name ?? Id.GuidId.ToString();
            }
        }
    }
}
