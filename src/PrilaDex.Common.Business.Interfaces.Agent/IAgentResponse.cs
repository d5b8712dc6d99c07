namespace PrilaDex.Common.Business.Interfaces.Agent
{
    /// <summary>
    /// The answer of the cloud connector agent to an action: whether it succeeded, the agent's
    /// state and its message.
    /// </summary>
    public interface IAgentResponse
    {
        AgentAction Action { get; }

        bool isSuccess { get; }

        AgentStatusEnum Status { get; }

        string Message { get; }
    }
}
