/*
 * Copies a worker row into a User and a permissions row into WorkerPermissions, field by field,
 * with no null checks. The password values are carried over exactly as stored.
 */
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.User;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the worker rows into the terminal's workers and their rights.</summary>
    public static class UserMapper
    {
        /// <summary>
        /// The row must not be null. ReportPassword and ReportPasswordEncode are copied unchanged,
        /// and no check or conversion happens here.
        /// </summary>
        public static User.User ToUser(this ProductionWorker entity) =>
            new User.User
            {
                ID = entity.ID,
                Code = entity.Code,
                Name = entity.Name,
                ReportPassword = entity.ReportPassword,
                ReportActive = entity.ReportActive,
                ReportPasswordEncode = entity.ReportPasswordEncode,
                ERPUserID = entity.ERPUserID
            };

        /// <summary>
        /// This is not an extension method, so it is called as UserMapper.ToWorkerPermissions(row).
        /// Each flag is copied to the property of the same name. A flag added to the row but not
        /// listed here keeps its default in the model.
        /// </summary>
        public static WorkerPermissions ToWorkerPermissions(ProductionWorkerPermissions entity) =>
            new WorkerPermissions
            {
                InventoryIncome = entity.InventoryIncome,
                InventoryIssue = entity.InventoryIssue,
                AttachProductToBom = entity.AttachProductToBom,
                InventoryIssueCorrection = entity.InventoryIssueCorrection,
                InventoryIncomeCorrection = entity.InventoryIncomeCorrection,
                BomTable = entity.BomTable,
                IncomeInventoryChange = entity.IncomeInventoryChange,
                IssueInventoryChange = entity.IssueInventoryChange,
                AttachmentsTechnologyCard = entity.AttachmentsTechnologyCard,
                AttachmentsOrder = entity.AttachmentsOrder,
                AttachmentsOperations = entity.AttachmentsOperations,
                AttachmentPrinting = entity.AttachmentPrinting,
                ChooseProductLabelType = entity.ChooseProductLabelType,
                ProductLabelPrinting = entity.ProductLabelPrinting,
                ChangeOrderDueDate = entity.ChangeOrderDueDate,
                OperationReporting = entity.OperationReporting,
                FinishOrder = entity.FinishOrder,
                InventoryTrash = entity.InventoryTrash
            };
    }
}
