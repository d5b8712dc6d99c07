namespace PrilaDex.Company.Interfaces.Services
{
    public interface IPrintContextDataSource
    {
    }
}
