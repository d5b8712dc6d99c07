using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Entities.Orders;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// Stores advance invoice parameters for a document; invoice and correction each have their own
    /// method.
    /// </summary>
    public interface IParametersAdvanceInvoiceRepository
    {
        void AddParametersAdvanceInvoice(int docId, AdvanceInvoiceParameters advanceInvoiceParameters);
        void AddParametersAdvanceInvoiceCorrection(int docId, AdvanceInvoiceCorrectionParameters advanceInvoiceCorrectionParameters);
    }
}
