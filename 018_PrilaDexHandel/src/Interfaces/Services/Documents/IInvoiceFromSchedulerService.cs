/*
 * Issues invoices from scheduler entries, either into the buffer or directly, taking and returning
 * lists of ids.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IInvoiceFromSchedulerService
    {
        List<int> IssueInvoiceToBuffer(List<int> schedulerIds);
        List<int> IssueInvoice(List<int> schedulerIds);
    }
}
