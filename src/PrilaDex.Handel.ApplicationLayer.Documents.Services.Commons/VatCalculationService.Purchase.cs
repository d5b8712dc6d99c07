// The purchase VAT rate rules of VatCalculationService that its own file calls (ShouldSetNpVatRate,
// ShouldSetRRVatRate): a purchase bill, or a document not subject to VAT, takes NP; a VAT RR invoice the RR rate.
using DokumentSymbolFlaga = PrilaDex.Handel.BusinessLayer.Entities.DokumentSymbolFlaga;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class VatCalculationService
    {
        private static bool ShouldSetNpVatRate(PurchaseDocument document)
        {
            return !document.ShouldVatBeSubjected()
                || document.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseReceipt
                || document.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseReceiptCorrection;
        }

        private static bool ShouldSetRRVatRate(PurchaseDocument document)
        {
            return document.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseInvoiceRR
                || document.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseInvoiceRRCorrection;
        }
    }
}
