namespace PrilaDex.Common.Business.Interfaces.Agent
{
    public interface IAzureB2CConfiguration
    {
    }
}
