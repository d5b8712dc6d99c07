/*
 * Represents a person, an employee or the company as a subject of a document. Each can be built
 * around an object already at hand or around an identifier alone. With only an identifier, the
 * base class's lazy Subject calls Read. For a person or employee, Read loads the whole register
 * and takes the first entry whose identifier matches by Guid or integer key; for the company, it
 * reads the current company. Names and tax numbers all go through Subject, so the first of them
 * asked for triggers that lookup.
 */
using System.Linq;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Subjects.Employees;
using Symfonia.Common.Subjects.Persons;

namespace PrilaDex.Documents
{
    /// <summary>A person as a subject of a document.</summary>
    public class DocumentSubjectPerson : DocumentSubject<IPerson>
    {
        /// <summary>
        /// Set only by the constructor that takes a person; Read then returns it instead of
        /// searching the register.
        /// </summary>
        private readonly IPerson person;

        public DocumentSubjectPerson(IPerson person, IIdentifier roleId) : base(person.Id, SubjectKind.Person, roleId)
        {
            this.person = person;
        }

        public DocumentSubjectPerson(IIdentifier personId, IIdentifier roleId) : base(personId, SubjectKind.Person, roleId) { }

        /// <summary>
        /// First name and surname are joined with a space and trimmed, so a missing part leaves no
        /// stray space: "Anna" with a null surname gives "Anna".
        /// </summary>
        public override string Name => Subject == null ? null : (Subject.Firstname + " " + Subject.Surname).Trim();
        public string Nip => Subject?.Nip;
        public string Pesel => Subject?.Pesel;

        protected override IPerson Read()
        {
            if (person != null)
                return person;
            DREnumerable<CPerson> persons;
            CResult.Verify(FPersons.GetPersons(out persons, null));
            // Loads every person and compares with _Same, because the identifier may carry a Guid,
            // an int key or both.
            return persons.FirstOrDefault(p => _Same(p.Id, Id));
        }

        /// <summary>
        /// True when both are non-null and either their non-empty Guids match or their non-zero int
        /// keys match. So (Guid.Empty, 5) and (g, 5) count as the same, while two identifiers with
        /// both parts empty never do.
        /// </summary>
        internal static bool _Same(IIdentifier a, IIdentifier b)
            => a != null && b != null && (a.GuidId != System.Guid.Empty && a.GuidId == b.GuidId || a.IntId != 0 && a.IntId == b.IntId);
    }

    /// <summary>An employee as a subject of a document (a natural person: its tax number and PESEL are the person's).</summary>
    public class DocumentSubjectEmployee : DocumentSubject<IEmployee>
    {
        private readonly IEmployee employee;

        public DocumentSubjectEmployee(IEmployee employee, IIdentifier roleId) : base(employee.Id, SubjectKind.Employee, roleId)
        {
            this.employee = employee;
        }

        public DocumentSubjectEmployee(IIdentifier employeeId, IIdentifier roleId) : base(employeeId, SubjectKind.Employee, roleId) { }

        /// <summary>
        /// Read through the employee's person; null when either the employee or its person is
        /// missing.
        /// </summary>
        public override string Name => Subject?.Person == null ? null : (Subject.Person.Firstname + " " + Subject.Person.Surname).Trim();
        public string Nip => Subject?.Person?.Nip;
        public string Pesel => Subject?.Person?.Pesel;

        protected override IEmployee Read()
        {
            if (employee != null)
                return employee;
            DREnumerable<CEmployee> employees;
            CResult.Verify(FEmployees.GetEmployees(out employees, -1, null, null, null));
            // Picks the first employee whose identifier matches under the same rule as persons.
            return employees.FirstOrDefault(e => DocumentSubjectPerson._Same(e.Id, Id));
        }
    }

    /// <summary>The company (the program's own firm) as a subject of a document.</summary>
    public class DocumentSubjectCompany : DocumentSubject<ICompany>
    {
        private readonly ICompany company;

        public DocumentSubjectCompany(ICompany company, IIdentifier roleId) : base(company.Id, SubjectKind.Company, roleId)
        {
            this.company = company;
        }

        public DocumentSubjectCompany(IIdentifier companyId, IIdentifier roleId) : base(companyId, SubjectKind.Company, roleId) { }

        public override string Name => Subject?.Name;
        public string Nip => Subject?.NIP;
        public string Regon => Subject?.REGON;

        /// <summary>The company's data as of today.</summary>
        protected override ICompany Read()
        {
            if (company != null)
                return company;
            ICompany current;
            // The company is read without the subject's Id, so an identifier passed to the other
            // constructor plays no part in this lookup.
            CResult.Verify(FCompany.GetCompany(out current));
            return current;
        }
    }
}
