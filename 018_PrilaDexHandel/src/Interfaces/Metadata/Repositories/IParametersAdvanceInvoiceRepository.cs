/*
 * Stores advance invoice parameters, or advance invoice correction parameters, for a document id;
 * each kind has its own DTO type and method.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IParametersAdvanceInvoiceRepository
    {
        void AddParametersAdvanceInvoice(int docId, AdvanceInvoiceParameters advanceInvoiceParameters);
        void AddParametersAdvanceInvoiceCorrection(int docId, AdvanceInvoiceCorrectionParameters advanceInvoiceCorrectionParameters);
    }
}
