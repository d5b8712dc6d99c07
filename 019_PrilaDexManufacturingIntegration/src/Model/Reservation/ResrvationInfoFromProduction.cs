/*
 * Carries the reservation ids reported from production together with a double quantity.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Reservation
{
    public class ResrvationInfoFromProduction
    {
        public int IdRz { get; set; }
        public int IdDw { get; set; }
        public int IdZp { get; set; }
        public double Qty { get; set; }
        public int IdMz { get; set; }
    }
}
