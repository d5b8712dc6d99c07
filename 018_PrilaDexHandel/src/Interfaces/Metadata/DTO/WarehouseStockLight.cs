/*
 * Flat row of warehouse stock with the same nine fields as the WarehouseStock wrapper, held as
 * plain settable properties. Props exposes the list of their names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class WarehouseStockLight : LightDataRow
    {
        public int Id { get; set; }

        public int MagId { get; set; }

        public string MagCode { get; set; }

        public string MagName { get; set; }

        public int ProductId { get; set; }

        public double StockWithoutReservations { get; set; }

        public double StockReservations { get; set; }

        public double StockWithReservations { get; set; }

        public bool IsDepartment { get; set; }

        public static string[] Props => LocalProps;

        /// <summary>
        /// Plain strings in declaration order, not nameof expressions, so renaming a property
        /// leaves its entry unchanged.
        /// </summary>
        protected static readonly string[] LocalProps = new[] 
        { 
            "Id", 
            "MagId", 
            "MagCode", 
            "MagName", 
            "ProductId", 
            "StockWithoutReservations", 
            "StockReservations", 
            "StockWithReservations", 
            "IsDepartment" 
        };
    }
}
