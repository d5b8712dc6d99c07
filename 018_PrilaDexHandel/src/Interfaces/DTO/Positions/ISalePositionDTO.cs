/*
 * Describes one line of a sale document as a data contract: the product's identity and texts,
 * quantities in the sale unit and the evidence unit, price and net, VAT and gross values, VAT and
 * accounting settings, and the warehouse settlements behind the line. ISalePositionsDTO holds a
 * list of these, and ISaleDocumentDTO inherits that list, so positions travel with their document.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DTO.Sale;

namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    public interface ISalePositionDTO
    {
        Int32? Id { get; set; }
        Int32? ProductId { get; set; }
        string ProductCode { get; set; }
        string ProductDescription { get; set; }
        string ProductName { get; set; }
        string PKWiU { get; set; }
        string UnitOfMeasurement { get; set; }
        string EvidenceUnitOfMeasurement { get; set; }
        Decimal Quantity { get; set; }
        Decimal EvidenceQuantity { get; set; }
        /// <summary>
        /// Procent upustu
        /// </summary>
        Decimal DiscountPercent { get; }
        /// <summary>
        /// Kwota upustu
        /// </summary>
        Decimal DiscountAmountInCurrency { get; }
        Int32 OrdinalNumber { get; set; }
        Int32? PriceTypeId { get; set; }
        Decimal Price { get; set; }
        decimal PriceListPriceInCurrency { get; set; }
        Decimal ValueGross { get; set; }
        /// <summary>
        /// ValueVat is get-only here, like the two discount properties and Product, so
        /// implementations derive these values and callers cannot set them through this interface.
        /// </summary>
        Decimal ValueVat { get; }
        Decimal ValueNet { get; set; }
        Int32? VatRateId { get; set; }
        Int16 ReservationType { get; set; }
        bool ReverseCharge { get; set; }
        string AccountingPattern { get; set; }
        int? VatRegister { get; set; }
        object DynamicFields { get; set; }
        Guid Guid { get; set; }
        string JPK_V7 { get; set; }
        string PCN { get; set; }


        IDocumentProductInfoDTO Product { get; }
        IList<ISalePositionSettlementDTO> SalePositionSettlements { get; set; }

    }
}
