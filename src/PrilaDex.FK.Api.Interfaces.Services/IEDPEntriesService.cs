/*
 * Reads, validates and updates one EDP entry, tells whether its contractor is read-only, and
 * records telemetry under a name.
 */
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IEDPEntriesService
    {
        EDPEntryDTO Read(int edpEntryId);
        ValidationResult Validate(EDPEntryDTO dto);
        void Update(EDPEntryDTO dto);
        bool IsContractorReadOnly(EDPEntryDTO dto);
        void SaveTelemetry(EDPEntryDTO dto, string name);
    }
}
