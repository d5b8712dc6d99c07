/*
 * Lists the states of the cloud connector agent that a response reports.
 */
namespace PrilaDex.Common.Business.Interfaces.Agent
{
    public enum AgentStatusEnum
    {
        ConfigurationError,
        ConfigurationNotExist,
        Connected,
        ErrorDuringConnectionCheck,
        NoPermissions,
    }
}
