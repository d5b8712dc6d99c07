/*
 * Reads and writes the RTF note of an element. The note is identified by element id and table id,
 * and both calls go straight to IRtfNoticesRepository.
 */
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class RtfNoticesService : IRtfNoticesService
    {
        private readonly IRtfNoticesRepository noticesRepository;
        public RtfNoticesService(IRtfNoticesRepository noticesRepository)
        {
            this.noticesRepository = noticesRepository;
        }

        public void UpdateRtfNote(int elementId, int tableId, string content)
        {
            noticesRepository.UpdateRtfNote(elementId, tableId, content);
        }

        public string GetRtfNote(int elementId, int tableId)
        {
            return noticesRepository.GetRtfNote(elementId, tableId);
        }
    }
}
