/*
 * Carries the product data a document position needs: names, codes and barcode, units of measure
 * with their conversion factors, VAT rate, settlement method, last purchase price and tax
 * classification strings. GetUoMConversionFactor returns the factor for a named unit, while
 * DefaultConversionFactor is read-only.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Products
{
    public interface IDocumentProductInfoDTO
    {
        string Barcode { get; set; }
        string DefaultUnitOfMeasurement { get; set; }
        decimal DefaultConversionFactor { get; }
        decimal GetUoMConversionFactor(string unitOfMeasurement);
        int Id { get; set; }
        bool IsActive { get; set; }
        bool IsPriceNegotiable { get; set; }
        bool IsReverseCharge { get; set; }
        bool Mpp { get; set; }
        string Name { get; set; }
        ProductType ProductType { get; set; }
        /// <summary>
        /// ProductTypeExt uses the same ProductType enum as ProductType, so both are read against
        /// the same set of values.
        /// </summary>
        ProductType ProductTypeExt { get; set; }
        string RecordUnitOfMeasurement { get; set; }
        string Shortcut { get; set; }
        List<string> UnitsOfMeasurement { get; set; }
        List<decimal> ConversionFactors { get; set; }

        int? VatRateId { get; set; }
        ProductSaleMethod SettlementMethod { get; set; }

        decimal LastPurchasePrice { get; set; }
        string PKWiU { get; set; }
        string JPK_V7 { get; set; }
    }
}
