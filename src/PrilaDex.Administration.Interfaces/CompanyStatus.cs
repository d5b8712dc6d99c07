namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The state of a company of the company list; the list's status column shows it by name
    /// (Correct, Warning, Broken, HigherVersion each have their icon).
    /// </summary>
    public enum CompanyStatus
    {
        Correct,
        Warning,
        Broken,
        HigherVersion,
        Blocked,
        RemovingCompany,
    }
}
