using System;

namespace PrilaDex.Common.Business.Interfaces.MDns.Dtos
{
    /// <summary>A service instance that answered the network discovery: its address and agent id.</summary>
    public class ServiceInstanceDetails
    {
        public string Url { get; set; }

        public Guid AgentId { get; set; }
    }
}
