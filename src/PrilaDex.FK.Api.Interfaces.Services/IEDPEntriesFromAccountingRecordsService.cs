namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IEDPEntriesFromAccountingRecordsService
    {
    }
}
