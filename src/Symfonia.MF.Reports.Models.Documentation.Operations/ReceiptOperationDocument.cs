using System.ComponentModel.DataAnnotations.Schema;
using Symfonia.MF.Reports.Models.Documentation;

namespace Symfonia.MF.Reports.Models.Documentation.Operations
{
    /// <summary>An attachment of one operation of a receipt (technology card).</summary>
    [Table("ProductionReceiptOperationAttachments", Schema = "MF")]
    public class ReceiptOperationDocument : DocumentBase
    {
        [Column("ReceiptOperationID")]
        public int? ReceiptOperationId { get; set; }
    }
}
