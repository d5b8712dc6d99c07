/*
 * Describes the product behind a document position: its codes, VAT and reverse-charge flags, up to
 * three units of measure with conversion factors, and pricing data. Each position object holds one
 * of these as Product.
 */
using System;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class DocumentProductInfoDBO
    {
        private string name;

        public int Id { get; private set; }

        public string Name
        {
            get { return name; }
            // Strips trailing NUL characters so that fixed-width padding doesn't reach callers:
            // "Pen\0\0" becomes "Pen", and null stays null.
            private set
            {
                name = value?.TrimEnd('\0');
            }
        }

        public string Code { get; private set; }

        public ProductType ProductTypeId { get; private set; }

        public ProductType ProductTypeExtId { get; private set; }

        public string Barcode { get; private set; }

        public int? VatRateId { get; private set; }

        public bool IsReverseCharge { get; private set; }

        public bool Mpp { get; private set; }

        public string RecordUoM { get; private set; }

        public string AdditionalUoM1 { get; private set; }

        /// <summary>
        /// A factor that was never set stays at the decimal default of 0.
        /// </summary>
        public decimal AdditionalUoMConversionFactor1 { get; private set; }

        public string AdditionalUoM2 { get; private set; }

        public decimal AdditionalUoMConversionFactor2 { get; private set; }

        public string DefaultUoM { get; private set; }

        public decimal DefaultUoMConversionFactor { get; private set; }

        public bool IsActive { get; private set; }

        public bool IsPriceNegotiable { get; private set; }

        public ProductSaleMethod SettlementMethod { get; private set; }

        public decimal LastPurchasePrice { get; private set; }

        public string PKWiU { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one can be set by any code in the same assembly.
        /// </summary>
        public string JPK_V7 { get; internal set; }
    }
}
