namespace PrilaDex.Common.Business.Interfaces.Agent
{
    public interface IAgentConfigurationClient
    {
    }
}
