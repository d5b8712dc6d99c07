/*
 * Holds a record id with a price and a decimal ForSettlement amount.
 */
namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ExtendedDataDBO
    {
        public int Id { get; set; }

        public decimal Price { get; set; }

        public decimal ForSettlement { get; set; }
    }
}
