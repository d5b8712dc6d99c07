namespace PrilaDex.Administration.Interfaces.Models
{
    public interface IAddCompanyData
    {
    }
}
