/*
 * Links an id and IdZP with a decimal quantity, where the other reservation types use double.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Reservation
{
    public class  ReservationSalesOrder
    {
        public int Id { get; set; }
        public int IdZP { get; set; }
        public decimal Qty { get; set; }
    }
}
