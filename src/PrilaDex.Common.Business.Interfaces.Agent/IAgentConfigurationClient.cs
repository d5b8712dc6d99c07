using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using PrilaDex.Common.Business.Agent.Database.Models;
using PrilaDex.Common.Business.Interfaces.MDns.Dtos;

namespace PrilaDex.Common.Business.Interfaces.Agent
{
    /// <summary>
    /// Configures the cloud connector agent that serves the company database to the cloud: finds
    /// the agents on the network, hands one the connection string, checks and removes its
    /// configuration.
    /// </summary>
    public interface IAgentConfigurationClient
    {
        /// <summary>Raised when a configuration was set or deleted, with the agent's answer.</summary>
        event EventHandler<IAgentResponse> AgentConfigurationChanged;

        Task<bool> CheckAgentConfigurationIsSetAsync();

        bool IsAgentConfigurationSet();

        /// <summary>The agents that answered on the local network.</summary>
        Task<List<ServiceInstanceDetails>> GetConnectorAvailableInstancesAsync();

        /// <summary>The agent that the stored configuration points at.</summary>
        AgentListenerInfo GetAgentListenerInfo();

        Task<IAgentResponse> ConfigureAgentAsync(string url, Guid agentId, string token, SecureString connectionString);

        Task<IAgentResponse> DeleteConfigureAgentAsync(string endpoint, string token);

        Task<IAgentResponse> GetAgentStatusAsync(string endpoint, Guid agentId, string token);
    }
}
