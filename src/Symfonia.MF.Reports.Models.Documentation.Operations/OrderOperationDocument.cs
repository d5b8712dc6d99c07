using System.ComponentModel.DataAnnotations.Schema;
using Symfonia.MF.Reports.Models.Documentation;

namespace Symfonia.MF.Reports.Models.Documentation.Operations
{
    /// <summary>An attachment of one operation of one production order.</summary>
    [Table("ProductionOrderOperationAttachments", Schema = "MF")]
    public class OrderOperationDocument : DocumentBase
    {
        [Column("OrderOperationID")]
        public int? OrderOperationId { get; set; }
    }
}
