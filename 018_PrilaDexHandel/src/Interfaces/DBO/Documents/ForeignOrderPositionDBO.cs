/*
 * Represents one line of a foreign order and is also used for OwnOrderDBO lines. It holds the
 * product link, quantities, prices in base and document currency, discount, VAT rate and totals.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ForeignOrderPositionDBO
    {
        private string description;

        public int Id { get; set; }

        public int? DocumentId { get; set; }

        public short OrdinalNumber { get; set; }

        public int? ContractorId { get; set; }

        public int? ProductId { get; set; }

        public string ProductShortcut { get; set; }

        public string Description
        {
            get { return description; }
            // Trims trailing NUL characters on every assignment, so "Bolt\0" is stored as "Bolt";
            // null passes through as null.
            set
            {
                description = value?.TrimEnd('\0');
            }
        }

        public string PKWiU { get; set; }

        public string PCN { get; set; }

        /// <summary>
        /// Quantity pairs with UnitOfMeasurement, and EvidenceQuantity with
        /// EvidenceUnitOfMeasurement. No conversion between the two pairs happens here.
        /// </summary>
        public decimal Quantity { get; set; }

        public decimal EvidenceQuantity { get; set; }

        public string UnitOfMeasurement { get; set; }

        public string EvidenceUnitOfMeasurement { get; set; }

        public int PriceTypeId { get; set; }

        public decimal PriceListPrice { get; set; }

        public decimal PriceListPriceInCurrency { get; set; }

        public decimal Price { get; set; }

        public decimal PriceInCurrency { get; set; }

        public decimal Discount { get; set; }

        public decimal DiscountAmountInCurrency { get; set; }

        public int? VatRateId { get; set; }

        public decimal ValueNet { get; set; }

        public decimal ValueVat { get; set; }

        public decimal ValueNetInCurrency { get; set; }

        public decimal ValueGrossInCurrency { get; set; }

        public short ReservationType { get; set; }

        public bool ReverseCharge { get; set; }

        public Guid Guid { get; set; }

        /// <summary>
        /// Loaded product data, kept apart from the ProductId key; either can be set without the
        /// other.
        /// </summary>
        public DocumentProductInfoDBO Product { get; set; }

    }
}
