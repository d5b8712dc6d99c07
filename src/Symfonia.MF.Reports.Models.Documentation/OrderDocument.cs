using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Models.Documentation
{
    /// <summary>An attachment of a production order.</summary>
    [Table("ProductionOrderAttachments", Schema = "MF")]
    public class OrderDocument : DocumentBase
    {
        public int? OrderID { get; set; }
    }
}
