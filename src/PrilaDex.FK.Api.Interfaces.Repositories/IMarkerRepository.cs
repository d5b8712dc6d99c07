/*
 * Reads every marker of one kind. There are four kinds: contractor, document, register and
 * settlement markers.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IMarkerRepository
    {
        IEnumerable<MarkerDTO> ReadAllContractorMarkers();
        IEnumerable<MarkerDTO> ReadAllDocumentMarkers();
        IEnumerable<MarkerDTO> ReadAllRegisterMarkers();
        IEnumerable<MarkerDTO> ReadAllSettlementMarkers();
    }
}
