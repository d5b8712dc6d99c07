/*
 * Contract giving filtered counts of document transaction kinds over the last twelve months.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface ITelemetryStatisticsService
    {
        DocumentTransactionKindCountDTO GetDocumentsTransactionKindsCountFromLast12MonthsFiltered();
    }
}
