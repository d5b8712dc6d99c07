using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A reservation of a delivery for a production order.</summary>
    [Table("ProductionDeliveryReservation", Schema = "MF")]
    public class ProductionDeliveryReservation
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("OrderID")]
        public int OrderId { get; set; }
    }
}
