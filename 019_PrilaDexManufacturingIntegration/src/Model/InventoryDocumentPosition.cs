/*
 * Holds one line of an inventory document. It carries the product identity and names, quantities
 * and price, unit and comment, and delivery data as both a single Delivery and a Deliveries list.
 * Quantity, OriginalQuantity and ToCorrectionQuantity are kept as separate decimals, next to
 * correction data in PositionCorrectionInfo.
 */
using PrilaDex.Manufacturing.Integration.Model;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Model
{
    public class InventoryDocumentPosition
    {
        private IntegrationDelivery _delivery;

        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int BOMLineID { get; set; }
        /// <summary>
        /// Nullable, so a line may have no IDPozKoryg or IDPoz value at all, unlike the int
        /// BOMLineID.
        /// </summary>
        public int? IDPozKoryg { get; set; }
        public int? IDPoz { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal OriginalQuantity { get; set; }
        public decimal ToCorrectionQuantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public string Comment { get; set; }
        public IntegrationDelivery Delivery
        {
            get
            {
                return _delivery;
            }

            set
            {
                _delivery = value;
            }
        }

        public IntegrationPositionCorrectionInfo PositionCorrectionInfo { get; set; }
        public List<IntegrationDelivery> Deliveries { get; set; }


    }
}
