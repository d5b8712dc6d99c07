/*
 * Declares one batch read returning KSeF status information for a set of document ids.
 */
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface IKsefDocumentRepository
    {
        List<KsefDocumentInfoDBO> GetDocumentsForKsefStatus(IEnumerable<int> documentIds);
    }
}
