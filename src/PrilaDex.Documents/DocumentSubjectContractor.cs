using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A subject of a document that stands for an element of another register (contractor ...): its identifier,
    /// kind and role, and the element itself, read from its register when first asked for.
    /// </summary>
    public abstract class DocumentSubject<T> : IBaseSubject where T : class
    {
        private T _subject;

        protected DocumentSubject(IIdentifier id, SubjectKind kind, IIdentifier roleId)
        {
            Id = id;
            Kind = kind;
            Role = roleId == null ? null : new DocumentSubjectRole(roleId);
        }

        public IIdentifier Id { get; }
        public SubjectKind Kind { get; }
        public DocumentSubjectRole Role { get; set; }

        /// <summary>The element the subject stands for; null when its register has none under the identifier.</summary>
        public T Subject => _subject ?? (_subject = Read());

        public abstract string Name { get; }

        /// <summary>Reads the element now (a later change of it in its register is not seen).</summary>
        public void Complete() => _subject = Read();

        protected abstract T Read();
    }

    /// <summary>A contractor as a subject of a document.</summary>
    public class DocumentSubjectContractor : DocumentSubject<IContractor>
    {
        public DocumentSubjectContractor(IIdentifier contractorId) : this(contractorId, null) { }

        public DocumentSubjectContractor(IIdentifier contractorId, IIdentifier roleId) : base(contractorId, SubjectKind.Contractor, roleId) { }

        public override string Name => Subject?.Name;

        protected override IContractor Read()
        {
            IContractor contractor;
            CResult.Verify(FContractors.GetContractor(Id, out contractor));
            return contractor;
        }
    }
}
