/*
 * Declares the hooks a production order script implements: the order form opening and closing,
 * closing the order, creating issue, return, income, correction and trash documents, and BOM
 * items, work cards, trash and cost lines being added or deleted.
 */
using System.Collections.Generic;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Utils;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    /// <summary>
    /// Production order script (template: ProductionOrderScriptBuilder); Order is the order the
    /// events refer to. A Before hook that returns false stops the step.
    /// </summary>
    public interface IOrderScript : IScript
    {
        ProductionOrder Order { get; set; }

        void FormLoaded(object form);
        void FormClosed(object form);
        bool BeforeClosedOrder(ProductionOrder productionOrder);
        /// <summary>
        /// Gets the income document being corrected and the correction document; because isBufor is
        /// ref, the script can change it and the caller sees the new value.
        /// </summary>
        bool BeforeGeneratingCorrectionDocumentOnClosingOrder(ProductionOrder productionOrder, ProductionInventoryDoc incomeDocumentToCorrect, InventoryDocument incomeDocumentCorrection, ref bool isBufor);
        bool AfterClosedOrder(ProductionOrder productionOrder);
        bool BeforeIssueDocumentCreation();
        /// <summary>
        /// Income hooks get one HMDocResultInfo, while issue, return and trash hooks get a list;
        /// each entry holds one document's header id and its line ids.
        /// </summary>
        void AfterIssueDocumentCreation(List<HMDocResultInfo> documents);
        bool BeforeIssueCorrectionDocumentCreation();
        void AfterIssueCorrectionDocumentCreation(List<HMDocResultInfo> documents);
        bool BeforeMakingReturns();
        void AfterMakingReturns(List<HMDocResultInfo> documents);
        bool BeforeIncomeDocumentCreation();
        void AfterIncomeDocumentCreation(HMDocResultInfo document);
        /// <summary>
        /// Both arguments are ref, so a script may replace the delivery name and the numbering info
        /// the caller goes on with.
        /// </summary>
        void ChangeDeliveryNames(ref string deliveryName, ref DocumentNumberInfo documentNumberInfo);
        bool BeforeIncomeCorrectionDocumentCreation();
        void AfterIncomeCorrectionDocumentCreation(HMDocResultInfo document);
        bool BeforeIncomeTrashDocumentCreation();
        void AfterIncomeTrashDocumentCreation(List<HMDocResultInfo> documents);
        /// <summary>
        /// The Added and Deleted pairs get the single BOM item, work card, trash or cost line
        /// concerned and, unlike the Before hooks, return nothing.
        /// </summary>
        void BomItemAdded(ProductionOrderBOM orderBomItem);
        void BomItemDeleted(ProductionOrderBOM orderBomItem);
        void WorkCardAdded(ProductionOrderJob job);
        void WorkCardDeleted(ProductionOrderJob job);
        void TrashAdded(ProductionOrderTrash productionOrderTrash);
        void TrashDeleted(ProductionOrderTrash productionOrderTrash);
        void CostAdded(ProductionOrderCost cost);
        void CostDeleted(ProductionOrderCost cost);
    }
}
