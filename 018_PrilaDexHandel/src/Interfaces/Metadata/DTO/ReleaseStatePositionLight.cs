/*
 * Holds one position's release-state data as a flat row derived from LightDataRow, using plain
 * settable properties and a static Props list that gives their names as strings in declaration
 * order.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ReleaseStatePositionLight : Common.Metadata.API.Services.LightDataRow
    {
        public int Id { get; set; }

        /// <summary>
        /// This is nullable, so a new row starts with no ordinal number instead of zero, and
        /// UserOrdinalNumber is kept apart as text.
        /// </summary>
        public int? OrdinalNumber { get; set; }

        public string UserOrdinalNumber { get; set; }

        public int NodeId { get; set; }

        public int ParentId { get; set; }

        public bool IsSet { get; set; }

        public bool IsElementOfSet { get; set; }

        public string ProductShortcut { get; set; }

        public string Description { get; set; }

        public string UnitOfMeasurement { get; set; }

        public decimal Quantity { get; set; }

        public decimal QuantityOnSaleDocuments { get; set; }

        /// <summary>
        /// Unlike QuantityOnSaleDocuments, this quantity is nullable and starts as null rather than
        /// zero on a new row.
        /// </summary>
        public decimal? QuantityOnInventoryDocuments { get; set; }

        public decimal SettledValueGross { get; set; }

        public string ReleaseState { get; set; }



        /// <summary>
        /// Returns the LocalProps array itself, whose entries are plain strings, so renaming a
        /// property does not update its entry here.
        /// </summary>
        public static string[] Props => LocalProps;

        protected readonly static string[] LocalProps = new string[] {

                "Id",
                "OrdinalNumber",
                "UserOrdinalNumber",
                "NodeId",
                "ParentId",
                "IsSet",
                "IsElementOfSet",
                "ProductShortcut",
                "Description",
                "UnitOfMeasurement",
                "Quantity",
                "QuantityOnSaleDocuments",
                "QuantityOnInventoryDocuments",
                "SettledValueGross",
                "ReleaseState",
            };

    }
}
