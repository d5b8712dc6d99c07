/*
 * A factory returns an invoice service for one of three eArchive invoice versions. That service
 * creates an IFakturaDTO, and it fills a given one from an id and an invoice bound type.
 */
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive
{
    public enum EArchiveInvoiceVersions
    {
        V1,
        V2,
        V3
    }

    public interface IEArchiveInvoiceServiceFactory
    {
        IEArchiveInvoiceService GetInvoiceService(EArchiveInvoiceVersions invoiceVersion);
    }

    public interface IEArchiveInvoiceService
    {
        IFakturaDTO CreateInvoice();

        void FillInvoice(IFakturaDTO invoice, int id, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType invoiceBoundType);
    }
}
