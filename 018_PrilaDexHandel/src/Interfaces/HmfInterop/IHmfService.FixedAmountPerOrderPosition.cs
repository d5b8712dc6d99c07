/*
 * Two immutable value types used to pass order-position data. The first names an order position
 * with an optional unit of measure. The second adds a nullable product id and a double amount for
 * that position. Both set every field in their constructors and expose only private setters.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public struct OrderPositionWithUnitOfMeasure
    {
        public OrderPositionWithUnitOfMeasure(int orderPositionId, string unitOfMeasureName = null)
            : this()
        {
            OrderPositionId = orderPositionId;
            UnitOfMeasureName = unitOfMeasureName;
        }

        public int OrderPositionId { get; private set; }

        public string UnitOfMeasureName { get; private set; }
    }

    public struct ProductAmount
    {
        /// <summary>
        /// ProductId may be null, so an amount can be recorded for a position that has no product.
        /// unitOfMeasureName is null when omitted, as it is in default(ProductAmount).
        /// </summary>
        public ProductAmount(int orderPositionId, int? productId, double amount, string unitOfMeasureName = null)
            : this()
        {
            OrderPositionId = orderPositionId;
            ProductId = productId;
            Amount = amount;
            UnitOfMeasureName = unitOfMeasureName;
        }

        /// <summary>
        /// Gets order position id
        /// </summary>
        public int OrderPositionId { get; private set; }

        /// <summary>
        /// Gets product id
        /// </summary>
        public int? ProductId { get; private set; }

        /// <summary>
        /// Gets amount
        /// </summary>
        public double Amount { get; private set; }

        /// <summary>
        /// Gets unit of measure name
        /// </summary>
        public string UnitOfMeasureName { get; private set; }
    }
}
