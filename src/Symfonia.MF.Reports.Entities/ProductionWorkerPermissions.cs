/*
 * Maps the MF.ProductionWorkerPermissions table with Entity Framework attributes: one boolean
 * column for each terminal action a worker may be allowed to do.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A worker's rights on the terminal (one row a worker).</summary>
    [Table("ProductionWorkerPermissions", Schema = "MF")]
    public class ProductionWorkerPermissions
    {
        /// <summary>
        /// Entity Framework takes Id as the key by naming convention, since no Key attribute is set
        /// here.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Holds a value of ProductionWorker.ID; no ForeignKey attribute or navigation property is
        /// declared, so nothing loads the worker along with this row.
        /// </summary>
        public int WorkerId { get; set; }

        public int GroupId { get; set; }

        public bool InventoryIncome { get; set; }

        public bool InventoryIssue { get; set; }

        public bool AttachProductToBom { get; set; }

        public bool InventoryIssueCorrection { get; set; }

        public bool InventoryIncomeCorrection { get; set; }

        public bool BomTable { get; set; }

        public bool IncomeInventoryChange { get; set; }

        public bool IssueInventoryChange { get; set; }

        public bool AttachmentsTechnologyCard { get; set; }

        public bool AttachmentsOrder { get; set; }

        public bool AttachmentsOperations { get; set; }

        public bool AttachmentPrinting { get; set; }

        public bool ChooseProductLabelType { get; set; }

        public bool ProductLabelPrinting { get; set; }

        public bool ChangeOrderDueDate { get; set; }

        public bool OperationReporting { get; set; }

        public bool FinishOrder { get; set; }

        public bool InventoryTrash { get; set; }
    }
}
