/*
 * Exports the invoices with the given ids to Sod.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.SodCloud
{
    public interface ISodCloudInvoiceSendService
    {
        void ExportInvoicesToSod(IEnumerable<int> idsList);
    }
}
