/*
 * Describes one pricing rule, which may or may not be a price. It is scoped by price list,
 * contractor, product, department and time, and GetWeight ranks it: a more specific scope gives a
 * larger, cached number.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Pricings
{
    public class PriceCalculationFactor
    {
        public int Id { get; set; }

        public short Type { get; set; }

        public decimal Price { get; set; }

        public string Currency { get; set; }

        public int? PriceListId { get; set; }

        public int? ContractorId { get; set; }

        public int? ContractorKindId { get; set; }

        public int? ProductId { get; set; }

        public int? ProductKindId { get; set; }

        public bool IsPrice { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public int DepartmentId { get; set; }

        public short Priority { get; set; }

        public short JoinOption { get; set; }

        public short MinJoinPriority { get; set; }

        public bool IsTimeAvailable { get; set; }

        /// <summary>
        /// Null until GetWeight first runs; after that, changes to the properties do not alter the
        /// cached result.
        /// </summary>
        private int? weight;
        /// <summary>
        /// Packs bits from high to low: IsPrice, price list set, contractor (2 id, 1 kind, 0 none),
        /// product likewise, time, 5 - Priority in three bits, department set. Example: a price
        /// with a list, a contractor id, a product kind only, no time, Priority 2 and department 5
        /// gives 1831.
        /// </summary>
        public int GetWeight()
        {
            if (weight == null)
            {
                weight = IsPrice ? 1 : 0;

                int NotNull = PriceListId == null ? 0 : 1;
                weight = (weight << 1) + NotNull;

                NotNull = ContractorId == null ?
                         (ContractorKindId == null ? 0 : 1) :
                         2;

                weight = (weight << 2) + NotNull;

                NotNull = ProductId == null ?
                         (ProductKindId == null ? 0 : 1) :
                         2;

                weight = (weight << 2) + NotNull;

                weight = weight << 1;

                if (IsTimeAvailable)
                    weight = weight + 1;

                weight = weight << 3;

                NotNull = 5 - Priority;
                weight = weight + NotNull;

                weight = weight << 1;

                if (DepartmentId != 0)
                    weight = weight + 1;
            }
            return weight.Value;
        }
    }
}
