/*
 * Returns VAT rate summaries for a batch of document ids, with one int documentBase argument that
 * applies to all of them.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Documents;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Documents
{
    public interface IDocumentVatSummaryRepository
    {
        List<DocumentVatRateSummary> GetSummaryVatRates(IList<int> documentIds, int documentBase);
    }
}
