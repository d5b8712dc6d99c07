using System;

namespace PrilaDex.Common.Business.Agent.Database.Models
{
    /// <summary>The cloud connector agent that the company's configuration points at.</summary>
    public class AgentListenerInfo
    {
        /// <summary>The agent's address (endpoint).</summary>
        public string Ip { get; set; }

        public Guid Id { get; set; }
    }
}
