namespace PrilaDex.Administration.Interfaces
{
    public interface ICompanyInfo
    {
    }
}
