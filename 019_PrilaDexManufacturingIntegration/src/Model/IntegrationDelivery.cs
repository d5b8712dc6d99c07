/*
 * Plain data carrier for one delivery: site, delivery id and name, quantity and price, with no
 * behavior of its own.
 */
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.Integration.Model
{
    public class IntegrationDelivery
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public int DeliveryId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public string DeliveryName { get; set; }
    }
}
