/*
 * Builds SodProductDTO entries for product ids and sends them asynchronously, returning a success
 * flag through a Task.
 */
using Symfonia.PL.Common.eArchive.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrilaDex.Handel.Interfaces.Services.SodCloud
{
    public interface ISodCloudProductSendService
    {
        Task<bool> SendProductToSodCloud(IEnumerable<SodProductDTO> sodProductDTO);
        List<SodProductDTO> GetSodProducts(List<int> idsList);
    }
}
