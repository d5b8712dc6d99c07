using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Models.Notes
{
    /// <summary>A note a worker can pick and attach to a finished job (table MF.ProductionNotes).</summary>
    [Table("ProductionNotes", Schema = "MF")]
    public class WorkerNote
    {
        public int Id { get; set; }

        public string Note { get; set; }
    }
}
