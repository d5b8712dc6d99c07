namespace PrilaDex.Company.Interfaces.DTO
{
    public class CompanyData
    {
    }
}
