using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Subjects.Employees;

namespace PrilaDex.Documents
{
    /// <summary>An employee as a subject of a document.</summary>
    public class DocumentSubjectEmployee : DocumentSubject<IEmployee>
    {
        public DocumentSubjectEmployee(IIdentifier employeeId, IIdentifier roleId) : base(employeeId, SubjectKind.Employee, roleId) { }

        public override string Name => Subject?.Person == null ? null : (Subject.Person.Firstname + " " + Subject.Person.Surname).Trim();
        public string Nip => Subject?.Person?.Nip;
        public string Pesel => Subject?.Person?.Pesel;

        protected override IEmployee Read()
        {
            CResult.Verify(FEmployees.GetEmployees(out DREnumerable<CEmployee> employees, -1, null, null, null));
            using (employees)
                return employees.FirstOrDefault(e => e.Id.GuidId == Id.GuidId && Id.GuidId != System.Guid.Empty || e.Id.IntId == Id.IntId && Id.IntId != 0);
        }
    }

    /// <summary>The company (the program's own firm) as a subject of a document.</summary>
    public class DocumentSubjectCompany : DocumentSubject<ICompany>
    {
        public DocumentSubjectCompany(IIdentifier companyId, IIdentifier roleId) : base(companyId, SubjectKind.Company, roleId) { }

        public override string Name => Subject?.Name;
        public string Nip => Subject?.NIP;
        public string Regon => Subject?.REGON;

        protected override ICompany Read()
        {
            CResult.Verify(FCompany.GetCompany(out ICompany company));
            return company;
        }
    }
}
