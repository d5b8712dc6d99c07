namespace PrilaDex.Administration.Interfaces
{
    public enum CompanyStatus
    {
        Blocked,
        RemovingCompany,
    }
}
