/*
 * Pairs an order's numeric id with its order number text.
 */
namespace PrilaDex.Manufacturing.Integration.Model
{
    public class IntegrationOrder
    {
        public int Id { get; set; }
        public string OrderNumber { get; set; }
    }
}
