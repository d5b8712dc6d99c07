using System.ComponentModel.DataAnnotations.Schema;
using Symfonia.MF.Reports.Models.Documentation;

namespace Symfonia.MF.Reports.Models.Documentation.Operations
{
    /// <summary>An attachment of an operation (for every order that has it).</summary>
    [Table("ProductionOperationAttachments", Schema = "MF")]
    public class OperationDocument : DocumentBase
    {
        [Column("OperationID")]
        public int? OperationId { get; set; }
    }
}
