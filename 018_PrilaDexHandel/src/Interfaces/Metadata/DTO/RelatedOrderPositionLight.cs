/*
 * Plain-property form of RelatedOrderPosition that keeps the id nullable.
 */
using PrilaDex.Common.Metadata.API.Services;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
public class RelatedOrderPositionLight : LightDataRow
    {
        public int? OrderPositionId { set; get; }
        public decimal Quantity { set; get; }

        /// <summary>
        /// Props returns these two names, which match the property names and their declaration
        /// order.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            "OrderPositionId",
            "Quantity"
        };

        public static string[] Props { get { return LocalProps; } }
    }
}
