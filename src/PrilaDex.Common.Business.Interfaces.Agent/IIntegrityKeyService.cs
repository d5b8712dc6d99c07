namespace PrilaDex.Common.Business.Interfaces.Agent
{
    public interface IIntegrityKeyService
    {
    }
}
