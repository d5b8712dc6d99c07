/*
 * One line of a sale document. It holds the product link, quantities in record and evidence units,
 * list and actual prices in both currencies, discount, VAT rate, totals, reverse charge,
 * accounting settings and the loaded product data.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class SalePositionDBO
    {
        private string description;

        public int Id { get; set; }

        public int? DocumentId { get; set; }

        public short OrdinalNumber { get; set; }

        /// <summary>
        /// A separate int counter next to the short OrdinalNumber; nothing here keeps the two
        /// equal.
        /// </summary>
        public int KsefPositionNumber { get; set; }

        public int? ContractorId { get; set; }

        public int? ProductId { get; set; }

        public string ProductShortcut { get; set; }

        public string Description
        {
            get { return description; }
            // Removes trailing NUL characters on assignment, so "Cap\0\0\0" is stored as "Cap";
            // null is kept as null.
            set
            {
                description = value?.TrimEnd('\0');
            }
        }

        public string PKWiU { get; set; }

        public string PCN { get; set; }

        public decimal Quantity { get; set; }

        public decimal EvidenceQuantity { get; set; }

        public string UnitOfMeasurement { get; set; }

        public string EvidenceUnitOfMeasurement { get; set; }

        public int PriceTypeId { get; set; }

        public decimal PriceListPrice { get; set; }

        public decimal PriceListPriceInCurrency { get; set; }

        /// <summary>
        /// Price and PriceInCurrency are stored independently, and no currency rate is applied
        /// here.
        /// </summary>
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

        public string AccountingPattern { get; set; }

        public int? VatRegister { get; set; }

        public Guid Guid { get; set; }

        /// <summary>
        /// The line keeps its own JPK_V7 text, separate from the one in the loaded Product.
        /// </summary>
        public string JPK_V7 { get; set;}

        public DocumentProductInfoDBO Product { get; set; }


    }
}
