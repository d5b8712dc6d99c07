namespace PrilaDex.Subjects.Interfaces.Contractors.Enum
{
    /// <summary>
    /// Whether a contractor is a company or a natural person.
    /// </summary>
    public enum ContractorPersonKind
    {
        Company,
        PhysicalPerson,
    }
}
