/*
 * Links a WorkerNote to a ProductionOperation by their ids, so one note can be offered for several
 * operations.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Symfonia.MF.Reports.Entities;

namespace Symfonia.MF.Reports.Models.Notes
{
    /// <summary>Which note is offered for which operation (table MF.ProductionNotesOperation).</summary>
    [Table("ProductionNotesOperation", Schema = "MF")]
    public class ProductionNotesOperation
    {
        public int Id { get; set; }

        public int NotesId { get; set; }

        /// <summary>
        /// ForeignKey names NotesId as the column that backs this navigation.
        /// </summary>
        [ForeignKey(nameof(NotesId))]
        public WorkerNote Notes { get; set; }

        public int OperationId { get; set; }

        /// <summary>
        /// OperationId backs this navigation in the same way.
        /// </summary>
        [ForeignKey(nameof(OperationId))]
        public ProductionOperation Operation { get; set; }
    }
}
