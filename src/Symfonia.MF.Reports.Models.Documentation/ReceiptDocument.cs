using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Models.Documentation
{
    /// <summary>An attachment of a receipt (technology card).</summary>
    [Table("ProductionReceiptAttachments", Schema = "MF")]
    public class ReceiptDocument : DocumentBase
    {
        public int? ReceiptID { get; set; }
    }
}
