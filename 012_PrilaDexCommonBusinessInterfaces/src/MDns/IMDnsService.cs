/*
 * Discovers network service instances by service name asynchronously. The timeout defaults to 5000
 * ms.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using PrilaDex.Common.Business.Interfaces.MDns.Dtos;


namespace PrilaDex.Common.Business.Interfaces.MDns
{
    public interface IMDnsService
    {
        Task<List<ServiceInstanceDetails>> DiscoverServicesAsync(
            string serviceName, int timeoutMs = 5000);
    }
}
