namespace PrilaDex.Subjects.Interfaces.Contractors.Enum
{
    /// <summary>
    /// Whether a contractor is a company or a natural person (the callers name the latter
    /// PhysicalPerson, Natural and Person).
    /// </summary>
    public enum ContractorPersonKind
    {
        Company,
        PhysicalPerson,
        Natural = PhysicalPerson,
        Person = PhysicalPerson,
    }
}
