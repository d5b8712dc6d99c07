/*
 * Decides, after a change to a document header, whether the document's positions should be
 * recalculated. Each kind of change sets one of two flags. Some changes force recalculation
 * without asking; others lead to a yes/no question shown to the user. Whether a change counts can
 * depend on header values or, for date changes, on a pricing query to the position manager. A
 * document with no positions is never recalculated and never triggers the question.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class PositionRecalculationChooser<PositionT> : IPositionRecalculationChooser<PositionT>
        where PositionT : class, IDocumentPositionViewModel
    {
        private IShowMessage showMessageService;
        private IHmfPositionManager hmfPositionManager;

        public PositionRecalculationChooser(IShowMessage showMessageService, IHmfPositionManager hmfPositionManager)
        {
            this.hmfPositionManager = hmfPositionManager;
            this.showMessageService = showMessageService;
        }

        /// <summary>
        /// Example: ContractorChanged with ContractorId 5 on a non-incidental contractor shows the
        /// question and returns true only on Yes. The same change with ContractorId 0 or null
        /// returns false without asking. PaymentDaysChanged, DocumentSettingsChanged and
        /// DepartmentChanged return true without asking. Contexts not listed leave both flags
        /// false, so they return false.
        /// </summary>
        public bool ShouldRecalculateArticlePositions(RecalculateContext context, IPositionRecalculationContext<PositionT> positionRecalculationContext)
        {
            bool shouldRecalculateIfPositionModified = false;
            bool shouldRecalculateRegardless = false;

            if (positionRecalculationContext.Positions.Any())
            {
                switch (context)
                {
                    case RecalculateContext.PaymentDaysChanged:
                        shouldRecalculateRegardless = true;
                        break;
                    case RecalculateContext.ContractorChanged:
                        shouldRecalculateIfPositionModified = !positionRecalculationContext.IsIncidentalContractor && positionRecalculationContext.ContractorId != null && positionRecalculationContext.ContractorId > 0;
                        break;
                    case RecalculateContext.ReceiverChanged:
                        shouldRecalculateIfPositionModified = !positionRecalculationContext.IsIncidentalDelivery && positionRecalculationContext.ReceiverId != null && positionRecalculationContext.ReceiverId > 0;
                        break;
                    case RecalculateContext.GrossValueChanged:
                    case RecalculateContext.ProductChanged:
                        shouldRecalculateIfPositionModified = true;
                        break;
                    case RecalculateContext.IssueDateChanged:
                        if (positionRecalculationContext.IssueDate != null)
                            shouldRecalculateIfPositionModified = PositionExtraPricing(positionRecalculationContext);
                        break;
                    case RecalculateContext.SaleDateChanged:
                        if (positionRecalculationContext.SaleDate != null)
                            shouldRecalculateIfPositionModified = PositionExtraPricing(positionRecalculationContext);
                        break;
                    case RecalculateContext.StockIssueManagerUsageChanged:
                        // Only asks when an issue date is set; unlike the issue-date case, no
                        // pricing query is made.
                        shouldRecalculateIfPositionModified = positionRecalculationContext.IssueDate != null;
                        break;
                    case RecalculateContext.DocumentSettingsChanged:
                        shouldRecalculateRegardless = true;
                        break;
                    case RecalculateContext.DepartmentChanged:
                        shouldRecalculateRegardless = true;
                        break;
                    case RecalculateContext.SellingPriceTypeChanged:
                        shouldRecalculateIfPositionModified = positionRecalculationContext.SellingPriceTypeId != null;
                        break;
                    case RecalculateContext.IsGross:
                        // Forces recalculation without asking whenever the gross flag has a value.
                        shouldRecalculateRegardless = positionRecalculationContext.IsGross != null;
                        break;
                    case RecalculateContext.EF:
                        shouldRecalculateIfPositionModified = true;
                        break;
                }
            }

            // The force flag is tested first, so the question appears only when nothing forces
            // recalculation and the ask flag is set.
            if (
                (
                    shouldRecalculateRegardless == true
                )
                ||
                (
                    shouldRecalculateIfPositionModified == true
                    && showMessageService.ShowQuestion("Czy chcesz przeliczyć pozycje dokumentu?") == Common.Interfaces.MessageResult.Yes
                )
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects each position's product id in list order, using 0 for a position without a
        /// product. The array, its length, the contractor id (0 when none) and the department go to
        /// the position manager, whose answer decides whether to ask. Example: three positions with
        /// products 7, null and 9 give [7, 0, 9] with count 3.
        /// </summary>
        private bool PositionExtraPricing(IPositionRecalculationContext<PositionT> positionRecalculationContext)
        {
            ObservableCollection<PositionT> positionsViewModel = positionRecalculationContext.Positions;
            int[] productsIds = new int[positionsViewModel.Count()];
            int count = 0;
            foreach (var positionViewModel in positionsViewModel)
            {
                productsIds[count++] = positionViewModel.ProductId ?? 0;
            }

            return hmfPositionManager.PositionExtraPricing(productsIds, count, positionRecalculationContext.ContractorId ?? 0, positionRecalculationContext.DepartmentId);
        }
    }
}
