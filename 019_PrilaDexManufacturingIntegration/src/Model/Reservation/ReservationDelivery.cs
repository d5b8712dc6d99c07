/*
 * Pairs a delivery id with a quantity and a flag saying whether it is used.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Reservation
{
    public class ReservationDelivery
    {
        public int IdDW { get; set; }
        public double Qty { get; set; }
        public bool IsUsed { get; set; }
    }
}
