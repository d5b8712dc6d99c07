/*
 * One purchase document line for a card index listing, with no logic.
 */
using System;

namespace PrilaDex.Forte.Handel.Purchase.Interfaces.DTO
{
    public class PurchasePositionsCardIndexDTO
    {
        public int Id { get; set; }

        public int Super { get; set; }
        
        public string Code { get; set; }

        /// <summary>
        /// Not nullable, unlike the dates on the purchase document record, so an unset value is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DocDate { get; set; }

        public string ProductType { get; set; }

        public short lp { get; set; }

        /// <summary>
        /// Quantity, InputQuantity and QuantitySettledInWarehouse are independent doubles; no
        /// relation between them is kept here.
        /// </summary>
        public double Quantity { get; set; }

        public double InputQuantity { get; set; }

        public double QuantitySettledInWarehouse { get; set; }

        public string jm { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        public double PriceValue { get; set; }

        public double PriceVat { get; set; }

        /// <summary>
        /// Stored as given; this class does not compute it from PriceValue and PriceVat.
        /// </summary>
        public double PriceButto { get; set; }
        
        public string RateVat { get; set; }
        
        public string Buffer { get; set; }

        public bool SettledInCash { get; set; }
        
        public string SettledInWarehouse { get; set; }
    }
}
