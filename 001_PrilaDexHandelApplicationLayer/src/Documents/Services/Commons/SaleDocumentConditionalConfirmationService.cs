/*
 * Decides whether sale document operations may go ahead: removing positions, cancelling a document
 * and fiscalizing an advance invoice. Each method rebuilds the document from the operation
 * arguments through the allocator and checks its flags and advance invoice settlements. Some cases
 * are refused outright, while others are left to a Yes/No question shown through the popup
 * service. A method returns true to let the operation continue. Selected positions arrive as
 * indexes in the "SelectedItems" parameter and are matched to the sale positions by their order in
 * the document.
 */
#region Using directives

using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;

#endregion

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Default implementation of <see cref="ISaleDocumentConditionalConfirmationService"/>
    /// </summary>
    public class SaleDocumentConditionalConfirmationService : ISaleDocumentConditionalConfirmationService
    {
        [NotNull]
        private readonly IDocumentAllocator _documentAllocator;
        [NotNull]
        private readonly IPopupUIService _popupUIService;
        [NotNull]
        private readonly IRelatedAdvanceInvoiceRepository _relatedAdvanceInvoiceRepository;

        /// <summary>
        /// Constructor with param injection
        /// </summary>
        /// <param name="documentAllocator"></param>
        /// <param name="popupUIService"></param>
        /// <param name="relatedAdvanceInvoiceRepository"></param>
        public SaleDocumentConditionalConfirmationService([NotNull] IDocumentAllocator documentAllocator,
            [NotNull] IPopupUIService popupUIService,
            [NotNull] IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository)
        {
            _popupUIService = popupUIService;
            _documentAllocator = documentAllocator;
            _relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
        }

        /// <summary>
        /// Post delete action for removing documnet position
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public bool ConfirmRemovingPosition([NotNull] ExecuteOperationArgs operationArgs)
        {
            // Starts as true, so a document that is not a SaleDocument, or one that matches
            // neither branch, lets the removal go ahead.
            bool result = true;
            BaseDocument baseDocument = _documentAllocator.Create<BaseDocument>(operationArgs);
            if (baseDocument is SaleDocument document)
            {
                // Bonus corrections refuse the removal outright, without asking the user.
                if (document.IsBonusCorrection.Value)
                {
                    result = false;
                }
                else if (document.IsCreatedFromForeignOrder.Value && document.CompatibleCurrencies.Value && !document.IsGroupCorrection.Value)
                {
                    // Pairs each sale position with its zero-based index so the selected indexes
                    // can be mapped back to positions; for example, a selected index of 2 finds
                    // the third sale position.
                    var positions = baseDocument.DocumentPositions.GetItems<SalePosition>()
                        .Select((p, i) => (i, p))
                        .ToList();

                    // The user is asked only if at least one selected position meets all four
                    // conditions: it is linked to a foreign order position (id not 0), is not an
                    // element of a set, is a document position, and has at least one advance
                    // invoice settlement position.
                    if (operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null)
                            .Select(i => positions.Find(p => p.i == i)).ToList().Any(x => x.p.RelatedForeignOrderPositionIdForSalePosition.Value != 0 &&
                                                        !x.p.IsElementOfSet.Value &&
                                                        x.p.IsDocumentPosition.Value &&
                                                        x.p.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPosition>()
                                                                .Count > 0))
                    {
                        // The answer becomes the result: Yes lets the removal continue and No
                        // stops it.
                        result = _popupUIService.ShowMessage(
                                     "Usuwasz pozycję powiązaną z zaliczkowanym Zamówieniem Obcym. Po jej usunięciu nie będzie już możliwe rozliczenie tych zaliczek. Aby to zrobić konieczne będzie wystawienie kolejnej faktury sprzedaży.\nCzy jesteś pewien, że chcesz usunąć tą pozycję?",
                                     PossibleResults.YesNo, MessageType.Question, null, false) == MessageResult.Yes;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pre delete action for removing document position
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public bool CanRemoveDocumentPosition(ExecuteOperationArgs operationArgs)
        {
            var baseDocument = _documentAllocator.Create<BaseDocument>(operationArgs);
            // Only non-group-correction advance invoices with a nonzero advance amount are
            // checked; every other document falls through to true.
            if (baseDocument is SaleDocument document && !document.IsGroupCorrection.Value && baseDocument.IsAdvanceInvoice() &&
                document.AdvanceInvoiceAmount.Value != 0)
            {
                var positions = baseDocument.DocumentPositions.GetItems<SalePosition>()
                    .Select((p, i) => (i, p))
                    .ToList();

                // Maps each selected index to its sale position in the same way as
                // ConfirmRemovingPosition.
                foreach (var selectedPosition in operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null).Select(i=>positions.Find(p=>p.i==i)))
                {
                    // The first selected position for which the repository reports no advance
                    // invoice settlements refuses the removal. Removal is allowed only when every
                    // selected position has settlements.
                    if (!_relatedAdvanceInvoiceRepository.IsDocumentPositionHaveAdvanceInvoiceSettlements(selectedPosition.p.Id.Value))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Post handle cancel document action
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public bool ConfirmCancellingDocument([NotNull] ExecuteOperationArgs operationArgs)
        {
            bool result = true;
            BaseDocument baseDocument = _documentAllocator.Create<BaseDocument>(operationArgs);
            // Uses the same foreign order, compatible currency and non-group-correction conditions
            // as ConfirmRemovingPosition.
            if (baseDocument is SaleDocument document && document.IsCreatedFromForeignOrder.Value && document.CompatibleCurrencies.Value && !document.IsGroupCorrection.Value)
            {
                // Gathers the settlement positions of all sale positions and asks only if one of
                // them has a settlement amount above zero; zero or negative amounts do not trigger
                // the question.
                if (baseDocument.DocumentPositions.GetItems<SalePosition>()
                        .SelectMany(x => x.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPosition>())
                        .ToList().Any(x =>x.SettlementAmount.Value>0))
                {
                    result = _popupUIService.ShowMessage(
                                 "Istnieją rozliczenia zaliczek do faktury, którą chcesz anulować.\nCzy na pewno?",
                                 PossibleResults.YesNo, MessageType.Question, null, false) == MessageResult.Yes;
                }
            }

            return result;
        }

        /// <summary>
        /// Post handle fiscalization document action
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public bool ConfirmAdvanceInvoiceFiscalization([NotNull] ExecuteOperationArgs operationArgs)
        {
            // Makes no document check: the question is always shown, and fiscalization goes ahead
            // only on Yes.
            return _popupUIService.ShowMessage(
                       "Zafiskalizowanie dokumentu zaliczki uniemożliwi podział pozycji zamówienia powiązanego z tym dokumentem.\n\nCzy mimo to fiskalizować ?",
                       PossibleResults.YesNo, MessageType.Question, null, false) == MessageResult.Yes;
        }
    }
}
