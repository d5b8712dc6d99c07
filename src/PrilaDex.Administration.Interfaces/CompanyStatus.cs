namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The state of a company of the company list.
    /// </summary>
    public enum CompanyStatus
    {
        Active,
        Blocked,
        RemovingCompany,
    }
}
