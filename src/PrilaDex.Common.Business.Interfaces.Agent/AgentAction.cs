namespace PrilaDex.Common.Business.Interfaces.Agent
{
    /// <summary>The action that the agent answers: setting or deleting its configuration.</summary>
    public enum AgentAction
    {
        Set,
        Delete
    }
}
