// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds; written from its caller (the document history interpreter), with the stored numbers of
// PriceKind and CalculateVatMethods.
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Stored values of the trade documents' dictionary fields.</summary>
    public static class DictionaryHandel
    {
        /// <summary>A document's PriceKind: whether its prices are gross or net.</summary>
        public enum DocumentPriceKind
        {
            Gross = PriceKind.Gross,
            Net = PriceKind.Net
        }

        /// <summary>A document's CalculateVatMethod: VAT from the document's total value.</summary>
        public enum DocumentPositionCalculatePriceMethod
        {
            ByTotalValue = CalculateVatMethods.Summative
        }
    }
}
