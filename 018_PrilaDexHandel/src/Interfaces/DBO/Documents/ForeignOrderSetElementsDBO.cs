/*
 * Describes one component of a set: product id, name, unit, and an amount held as a double rather
 * than a decimal.
 */
namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ForeignOrderSetElementsDBO
    {
        public int ProductId { get; set; }

        public string Name { get; set; }

        public string UnitOfMeasure { get; set; }

        public double Amount { get; set; }
    }
}
