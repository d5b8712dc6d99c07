namespace PrilaDex.Subjects.Interfaces.Contractors.Enum
{
    /// <summary>
    /// Whether a contractor is in use.
    /// </summary>
    public enum ContractorStatus
    {
        Active,
        Inactive,
    }
}
