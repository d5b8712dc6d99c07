/*
 * Lets a user split one position of a foreign order document into several positions, each with its
 * own share of the linked advance-invoice amounts. ExecuteOperation routes the single supported
 * operation to ExecuteShowForeignOrderPositionDivision, which builds the document from the
 * operation arguments and checks the selected row with ValidateForeignOrderPosition.
 * SetForeignOrderPositionDivision then fills a division DTO that the popup window edits. If the
 * user confirms, the edited XML is loaded back into that DTO. JoinForeginOrderWithDividedPositions
 * then rewrites the original position with the first part and appends the remaining parts as new
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Data-operations service for the positions collection of a foreign order document, exposing
    /// only the position-division operation.
    /// </summary>
    public class ForeignOrderPositionsDataOperationServiceWithGUI : IDataOperationsService
    {
        private readonly IDocumentAllocator documentAllocator;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IForeignOrderPositionService foreignOrderPositionService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IProductRepository productRepository;
        private readonly IServiceFactory serviceFactory;
        /// <summary>
        /// Queries the advance invoices linked to an order position: whether any is issued,
        /// corrected or fiscalized, plus the invoice list used to fill the division.
        /// </summary>
        private readonly IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository;
        private readonly IVatCalculationService vatCalculationService;
        /// <summary>
        /// Supplies the work parameter that decides whether issued documents may be edited.
        /// ValidateForeignOrderPosition combines it with a permission check.
        /// </summary>
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IOperationsPermissionsService _operationsPermissionsService;

        public ForeignOrderPositionsDataOperationServiceWithGUI(
            IDocumentAllocator documentAllocator,
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IForeignOrderPositionService foreignOrderPositionService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IProductRepository productRepository,
            IServiceFactory serviceFactory,
            IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository,
            IVatCalculationService vatCalculationService,
            IWorkParametersRepository workParametersRepository,
            IOperationsPermissionsService operationsPermissionsService)
        {
            this.documentAllocator = documentAllocator;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.foreignOrderPositionService = foreignOrderPositionService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.productRepository = productRepository;
            this.serviceFactory = serviceFactory;
            this.relationsRepository = relationsRepository;
            this.vatCalculationService = vatCalculationService;
            _workParametersRepository = workParametersRepository;
            _operationsPermissionsService = operationsPermissionsService;
        }

        /// <summary>
        /// Reports the division operation as executable without any check of the selected row.
        /// Those checks happen only when the operation runs. Any other name gets the
        /// not-implemented error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ShowForeignOrderPositionDivision")
            {
                return new OperationResult(operationArgs, true);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The operation context is disposed on every exit path, including the early return
            // from the division branch.
            using (new PrilaDex.Common.Application.OperationContext())
            {
                if (operationArgs.OperationName == "ShowForeignOrderPositionDivision")
                {
                    return ExecuteShowForeignOrderPositionDivision(operationArgs);
                }
                return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Returns the selected position together with a success result, or a null position with an
        /// error result. Callers must test the position, not the result. The checks run in a fixed
        /// order, and the first failing one decides the message.
        /// </summary>
        private (OperationResult Result, ForeignOrderPosition ForeignOrderPosition) ValidateForeignOrderPosition(ForeignOrderDocument doc, ExecuteOperationArgs operationArgs)
        {
            var selectedItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null);
            // A missing selection and a selection of two or more rows both give the "only one row"
            // error. An empty selection falls through to the next check.
            if (selectedItems == null || selectedItems.Count() > 1)
            {
                return (new OperationResult(operationArgs, "Można podzielić tylko jedną pozycję na raz. Zaznacz tylko jeden wiersz.", MessageSeverity.Error), null);
            }
            // An empty selection becomes -1, so it and any negative node id both produce the "no
            // position indicated" error below.
            int selectedPosNodeId = selectedItems.Count() == 0 ? -1 : selectedItems.FirstOrDefault();
            if (selectedPosNodeId < 0)
            {
                return (new OperationResult(operationArgs, "Nie wskazano pozycji, która ma zostać podzielona. Zaznacz odpowiedni wiersz.", MessageSeverity.Error), null);
            }
            var position = doc.DocumentPositions.Get<ForeignOrderPosition>(selectedPosNodeId);
            // Because && binds tighter than ||, a position is rejected when it is missing or has
            // neither a product nor a non-blank description. A description alone is enough.
            if (position == null || position.ProductId.Value == 0 && string.IsNullOrWhiteSpace(position.Description.Value))
            {
                return (new OperationResult(operationArgs, "Nie wybrano towaru w pozycji, która ma zostać podzielona.", MessageSeverity.Error), null);
            }
            // Either a zero net value or a zero gross value rejects the position. Both values are
            // later copied into the division as its starting amounts.
            if (position.Value.Value == 0 || position.ValueGross.Value == 0)
            {
                return (new OperationResult(operationArgs, "Pozycja, która ma zostać podzielona nie może mieć wartości zerowej.", MessageSeverity.Error), null);
            }
            if (position.IsSet.Value == true)
            {
                return (new OperationResult(operationArgs, "Pozycja typu \"Komplet\" nie może zostać podzielona.", MessageSeverity.Error), null);
            }
            if (position.IsElementOfSet.Value == true)
            {
                return (new OperationResult(operationArgs, "Pozycja typu \"Element kompletu\" nie może zostać podzielona.", MessageSeverity.Error), null);
            }
            // Division entries on the selected position mean an earlier split has not been saved
            // yet. Only one unsaved split per document is allowed, which the next check enforces
            // for the other positions.
            if (position.AdvanceInvoiceDivisionPositions?.Count > 0)
            {
                return (new OperationResult(operationArgs, "Pozycja w trakcie podziału. Zapisz zamówienie, aby dokonać kolejnego podziału.", MessageSeverity.Error), null);
            }
            if (doc.DocumentPositions.GetItems<ForeignOrderPosition>().Any(p => p.AdvanceInvoiceDivisionPositions.Count > 0))
            {
                return (new OperationResult(operationArgs, "Inna pozycja jest w trakcie podziału. Zapisz zamówienie, aby dokonać kolejnego podziału.", MessageSeverity.Error), null);
            }

            bool canEditIssuedDoc = _workParametersRepository.CanEditIssuedDocument();

            // The issued-invoice lookup runs only when editing issued documents is disabled or the
            // user lacks permission HMF2050. With both allowed, issued advance invoices do not
            // block the split.
            if (!canEditIssuedDoc || !HasAccess("HMF2050"))
            {
                var isAnyFOPositionAdvanceIssued = relationsRepository.IsAnyForeignOrderPositionAdvanceInvoiceIssued(position.Id.Value);
                if (isAnyFOPositionAdvanceIssued)
                {
                    // Picks the message by cause: with the parameter on, the missing permission is
                    // reported; with it off, the parameter is reported.
                    if (canEditIssuedDoc)
                    {
                        return (new OperationResult(operationArgs, "Użytkownik nie ma prawa do edycji wystawionego dokumentu handlowego, co nie pozwala na edycję faktury zaliczkowej powiązanej z tą pozycją zamówienia. Brak możliwości automatycznego podziału pozycji.", MessageSeverity.Error), null);
                    }
                    return (new OperationResult(operationArgs, "Parametr pracy \"Możliwość edycji wystawionego dokumentu\" jest wyłączony, co nie pozwala na edycję faktury zaliczkowej powiązanej z tą pozycją zamówienia. Brak możliwości automatycznego podziału pozycji.", MessageSeverity.Error), null);
                }
            }
            // Corrected and fiscalized advance invoices block the split regardless of the
            // parameter and permission above.
            var isAnyFOPositionAdvanceCorrected = relationsRepository.IsAnyForeignOrderPositionAdvanceInvoiceCorrected(position.Id.Value);
            if (isAnyFOPositionAdvanceCorrected)
            {
                return (new OperationResult(operationArgs, "Faktury zaliczkowe zawierające pozycje zaliczkowe powiązane z tą pozycją zostały już skorygowane, ich automatyczny podział jest niemożliwy.", MessageSeverity.Error), null);
            }
            var isAnyFOPositionAdvanceFiscal = relationsRepository.IsAnyForeignOrderPositionAdvanceInvoiceFiscal(position.Id.Value);
            if (isAnyFOPositionAdvanceFiscal)
            {
                return (new OperationResult(operationArgs, "Faktury zaliczkowe zawierające pozycje zaliczkowe powiązane z tą pozycją zostały już zafiskalizowane, ich automatyczny podział jest niemożliwy.", MessageSeverity.Error), null);
            }

            return (new OperationResult(operationArgs), position);
        }

        /// <summary>
        /// Fills the division DTO from the document and the position: document-level settings, the
        /// largest other position, the original position's values and its advance-invoice links. It
        /// ends by seeding the editable list with a single part equal to the whole position.
        /// </summary>
        public void SetForeignOrderPositionDivision(ForeignOrderPositionDivision foreignOrderPositionDivision, ForeignOrderPosition position, ForeignOrderDocument doc)
        {
            var largestPositionInfo = (ordinalNumber: 0, value: 0.0M);
            // Candidates for the largest position exclude set elements and the position being
            // divided. With no candidates the largest ordinal and value stay 0 and 0.0.
            var foreignOrderPositionLights = doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props).Where(p => !p.IsElementOfSet && !(p.NodeId == position.NodeId.Value));
            if (foreignOrderPositionLights.Count() > 0)
            {
                // PriceKind 1 compares gross values and any other kind compares net values. Ties
                // go to the highest ordinal number. For example, values 100 (#2), 300 (#3) and 300
                // (#5) give ordinal 5 and value 300.
                if (doc.PriceKind.Value == 1)
                {
                    var largestValueFPosition = foreignOrderPositionLights.Max(p => p.ValueGross);
                    var positionOrdinalNumber = foreignOrderPositionLights.Where(p => p.ValueGross == largestValueFPosition).Max(p => p.OrdinalNumber.GetValueOrDefault());
                    largestPositionInfo = (ordinalNumber: positionOrdinalNumber, value: largestValueFPosition);
                }
                else
                {
                    var largestValueFPosition = foreignOrderPositionLights.Max(p => p.Value);
                    var positionOrdinalNumber = foreignOrderPositionLights.Where(p => p.Value == largestValueFPosition).Max(p => p.OrdinalNumber.GetValueOrDefault());
                    largestPositionInfo = (ordinalNumber: positionOrdinalNumber, value: largestValueFPosition);
                }
            }

            foreignOrderPositionDivision.IsGrossPrice.Value = doc.PriceKind.Value == 1;
            // A null document currency is shown as PLN.
            foreignOrderPositionDivision.Currency.Value = doc.Currency.Value ?? "PLN";
            foreignOrderPositionDivision.IsSummativeVat.Value = doc.IsSummativeVATCalculationMethod;
            foreignOrderPositionDivision.LargestPositionOrdinalNumber.Value = largestPositionInfo.ordinalNumber;
            foreignOrderPositionDivision.LargestPositionValue.Value = largestPositionInfo.value;
            // The product may be absent, for example a description-only position with ProductId 0.
            // The shortcut then becomes an empty string here and for the first part.
            var productItem = productRepository.GetProduct(position.ProductId.Value);
            foreignOrderPositionDivision.OriginalPosition.OrdinalNumber.Value = position.OrdinalNumber.Value;
            foreignOrderPositionDivision.OriginalPosition.Shortcut.Value = productItem?.Shortcut ?? "";
            foreignOrderPositionDivision.OriginalPosition.Description.Value = position.Description.Value;
            foreignOrderPositionDivision.OriginalPosition.VatRateId.Value = position.VatRateId.Value;
            foreignOrderPositionDivision.OriginalPosition.PositionValueNet.Value = position.Value.Value;
            foreignOrderPositionDivision.OriginalPosition.PositionValueGross.Value = position.ValueGross.Value;
            decimal totalAdvanceInvoicesValueGross = decimal.Zero;
            decimal totalSettledValueGross = decimal.Zero;

            List<AdvanceInvoicePositionsDTO> advanceInvoicesPositions = new();
            // Advance invoices are read only when the position carries a positive advance gross
            // value. Otherwise both sums stay zero and the original position gets no invoice
            // entries.
            if (position.AdvanceInvoiceValueGross.Value > 0)
            {
                foreach (var fInvoice in relationsRepository.GetForeignOrderPositionAdvanceInvoices(position.Id.Value).ToList())
                {
                    // Each linked invoice position becomes one entry under the original position.
                    // The entry records the old node, ordinal number and id so the invoice can
                    // later be tied to whichever new position receives it.
                    var dp = foreignOrderPositionDivision.OriginalPosition.AdvanceInvoiceDivisionPositions.AddNew<AdvanceInvoiceDivisionPosition>();
                    dp.OldForeignOrderNodeId.Value = position.NodeId.Value;
                    dp.OldForeignOrderOrdinalNumber.Value = position.OrdinalNumber.Value.GetValueOrDefault();
                    dp.OldForeignOrderPositionId.Value = position.Id.Value;
                    dp.DocumentId.Value = fInvoice.DocumentId;
                    dp.PositionId.Value = fInvoice.PositionId;
                    dp.SettledValueGross.Value = fInvoice.PositionSettledValueGross;
                    dp.OldValueGross.Value = fInvoice.PositionValueGross;
                    // Totals accumulate across invoices. For example, invoices of 200 gross (50
                    // settled) and 100 gross (100 settled) give sums of 300 and 150.
                    totalAdvanceInvoicesValueGross += fInvoice.PositionValueGross;
                    totalSettledValueGross += fInvoice.PositionSettledValueGross;
                }
            }
            foreignOrderPositionDivision.OriginalPosition.AdvanceInvoicesValueSumGross.Value = totalAdvanceInvoicesValueGross;
            foreignOrderPositionDivision.OriginalPosition.AdvanceInvoicesSettledValueSumGross.Value = totalSettledValueGross;
            // The window starts with one part, numbered 1, carrying the full net, gross and
            // advance sums. Only the sums are copied here, not the per-invoice entries of the
            // original position.
            var positionToDivide = foreignOrderPositionDivision.ForeignOrderDivisionPositions.AddNew<ForeignOrderPositionDivisionPosition>();
            positionToDivide.OrdinalNumber.Value = 1;
            positionToDivide.Shortcut.Value = productItem?.Shortcut ?? "";
            positionToDivide.Description.Value = foreignOrderPositionDivision.OriginalPosition.Description.Value;
            positionToDivide.PositionValueNet.Value = foreignOrderPositionDivision.OriginalPosition.PositionValueNet.Value;
            positionToDivide.PositionValueGross.Value = foreignOrderPositionDivision.OriginalPosition.PositionValueGross.Value;
            positionToDivide.AdvanceInvoicesValueSumGross.Value = foreignOrderPositionDivision.OriginalPosition.AdvanceInvoicesValueSumGross.Value;
            positionToDivide.AdvanceInvoicesSettledValueSumGross.Value = foreignOrderPositionDivision.OriginalPosition.AdvanceInvoicesSettledValueSumGross.Value;
        }

        /// <summary>
        /// Runs the whole split: build the document, validate, fill the DTO, show the window, and
        /// on confirmation apply the edited parts to the document.
        /// </summary>
        private OperationResult ExecuteShowForeignOrderPositionDivision(ExecuteOperationArgs operationArgs)
        {
            ForeignOrderDocument foreignOrderDocument = documentAllocator.Create<ForeignOrderDocument>(operationArgs);
            ForeignOrderPositionDivision foreignOrderPositionDivision = metadataDTOFactory.Create<ForeignOrderPositionDivision>("ForeignOrderPositionDivision", true);

            var (operationResult, position) = ValidateForeignOrderPosition(foreignOrderDocument, operationArgs);
            // A null position means validation failed, so its error result is returned and no
            // window opens.
            if (position == null)
            {
                return operationResult;
            }

            SetForeignOrderPositionDivision(foreignOrderPositionDivision, position, foreignOrderDocument);

            var result = ShowForeignOrderPositionDivisionWindow(foreignOrderPositionDivision, foreignOrderDocument);
            if (result.OperationResult == MessageResult.Yes)
            {
                // The edited XML from the window replaces the DTO content before joining, so the
                // join sees the user's parts and their invoice entries, not the seeded single
                // part.
                using (new WaitCursor())
                {
                    foreignOrderPositionDivision.Xml = result.ResultData;
                    var operationResultWithFODoc = JoinForeginOrderWithDividedPositions(foreignOrderPositionDivision, position, foreignOrderDocument, operationArgs);
                    // A non-null join result, carrying the updated document, is returned in place
                    // of the plain success result.
                    if (operationResultWithFODoc != null) return operationResultWithFODoc;
                }
            }
            // Reached on cancel, where the flag is false, or when the join returned null after
            // confirmation.
            return new OperationResult(operationArgs, result.OperationResult == MessageResult.Yes);
        }

        /// <summary>
        /// Turns the original position into the first part. It keeps its node and ordinal number
        /// but takes the part's description, values and advance gross sum, and receives the part's
        /// invoice entries.
        /// </summary>
        public void UpdateDividedPosition(ForeignOrderDocument doc, ForeignOrderPosition position, ForeignOrderPositionDivisionPosition dividedPosition, ExecuteOperationArgs operationArgs)
        {
            position.Description.Value = dividedPosition.Description.Value;
            position.AdvanceInvoiceValueGross.Value = dividedPosition.AdvanceInvoicesValueSumGross.Value;
            position.UnitOfMeasurement.Value = position.UnitOfMeasurement.Value;
            position.Value.Value = dividedPosition.PositionValueNet.Value;
            position.ValueGross.Value = dividedPosition.PositionValueGross.Value;

            // A zero quantity is treated as 1 to avoid dividing by zero, and the quantity is then
            // written back as 1. For example, net 120 at quantity 4 gives a price of 30; net 120
            // at quantity 0 gives 120 and quantity 1.
            var divisionPositionQuantity = position.Quantity.Value == 0 ? 1 : position.Quantity.Value;
            var newPriceValue = dividedPosition.PositionValueNet.Value / divisionPositionQuantity;
            var newPriceGrossValue = dividedPosition.PositionValueGross.Value / divisionPositionQuantity;

            // Prices and quantity go through the setter that takes the operation arguments. The
            // values above are assigned directly.
            position.Price.SetValueWithValueChanged(newPriceValue, operationArgs);
            position.PriceGross.SetValueWithValueChanged(newPriceGrossValue, operationArgs);
            position.Quantity.SetValueWithValueChanged(divisionPositionQuantity, operationArgs);

            var dividedAdvanceInvoicesPositions = new List<AdvanceInvoiceDivisionPositionLight>();
            // Each invoice entry of the part is copied with the new node and ordinal number set to
            // this same position, because the first part stays where the original was.
            foreach (var divisionPosition in dividedPosition.AdvanceInvoiceDivisionPositions.GetItems<AdvanceInvoiceDivisionPosition>())
            {
                dividedAdvanceInvoicesPositions.Add(new AdvanceInvoiceDivisionPositionLight()
                {
                    OldForeignOrderNodeId = divisionPosition.OldForeignOrderNodeId.Value,
                    NewForeignOrderNodeId = position.NodeId.Value,

                    OldForeignOrderPositionId = divisionPosition.OldForeignOrderPositionId.Value,
                    OldForeignOrderOrdinalNumber = divisionPosition.OldForeignOrderOrdinalNumber.Value,
                    NewForeignOrderOrdinalNumber = position.OrdinalNumber.Value.GetValueOrDefault(),
                    DocumentId = divisionPosition.DocumentId.Value,
                    PositionId = divisionPosition.PositionId.Value,
                    IsNewPosition = divisionPosition.IsNewPosition.Value,
                    SettledValueGross = divisionPosition.SettledValueGross.Value,
                    OldValueGross = divisionPosition.OldValueGross.Value,
                    NewValueGross = divisionPosition.NewValueGross.Value,
                });
            }
            // Entries are appended to whatever the position already holds. Validation rejects a
            // position that already has division entries.
            position.AdvanceInvoiceDivisionPositions.AddItems(dividedAdvanceInvoicesPositions, AdvanceInvoiceDivisionPositionLight.Props);
            position.SetModified();
        }

        /// <summary>
        /// Adds one further part as a new document position. Product, VAT, tax category, price-list
        /// and discount data are copied from the original; description and amounts come from the
        /// part. Reservation type is reset to 0.
        /// </summary>
        public void AddNewDividedPosition(BaseDocument doc, ForeignOrderPosition position, ForeignOrderPositionDivisionPosition dividedPosition, ExecuteOperationArgs operationArgs, int oridinalNumber)
        {
            // A ProductId of 0 is passed as null, so a description-only original yields a position
            // without a product.
            int? productId = position.ProductId.Value != 0 ? position.ProductId.Value : null;
            // The flag in the options dictionary asks for the position to be added without GUI
            // interaction.
            var newPositionIdentifiers = doc.AddNewPosition(operationArgs, productId, 0, new Dictionary<string, object> { { "SessionWithoutGUI", true } });
            // The new position is looked up by using its NodeId minus one as an index into the
            // positions list. This relies on node ids being 1-based and in list order.
            var positionToUpdate = doc.DocumentPositions.GetItems<ForeignOrderPosition>().ElementAt(newPositionIdentifiers.NodeId.Value - 1);
            positionToUpdate.OrdinalNumber.Value = oridinalNumber;
            positionToUpdate.ProductId.Value = position.ProductId.Value;
            positionToUpdate.IsSet.Value = position.IsSet.Value;
            positionToUpdate.IsElementOfSet.Value = position.IsElementOfSet.Value;
            positionToUpdate.ReservationType.Value = 0;
            positionToUpdate.VatRateId.Value = position.VatRateId.Value;
            positionToUpdate.PricePLN.Value = position.PricePLN.Value;
            positionToUpdate.Discount.Value = position.Discount.Value;
            positionToUpdate.PriceListPrice.Value = position.PriceListPrice.Value;
            positionToUpdate.OriginalPriceListPrice.Value = position.OriginalPriceListPrice.Value;
            positionToUpdate.PriceListPriceGross.Value = position.PriceListPriceGross.Value;
            positionToUpdate.OriginalPriceListPriceCurrency.Value = position.OriginalPriceListPriceCurrency.Value;
            positionToUpdate.OriginalBasePriceCurrency.Value = position.OriginalBasePriceCurrency.Value;
            positionToUpdate.Description.Value = dividedPosition.Description.Value;
            positionToUpdate.TaxCategoryId.Value = position.TaxCategoryId.Value;
            // The price is set to the whole part value with quantity 1, so price and value are
            // equal. For example, a part of net 50 gives price 50, quantity 1, value 50.
            positionToUpdate.Price.Value = dividedPosition.PositionValueNet.Value;
            positionToUpdate.PriceGross.Value = dividedPosition.PositionValueGross.Value;
            positionToUpdate.AdvanceInvoiceValueGross.Value = dividedPosition.AdvanceInvoicesValueSumGross.Value;
            positionToUpdate.Value.Value = dividedPosition.PositionValueNet.Value;
            positionToUpdate.ValueGross.Value = dividedPosition.PositionValueGross.Value;
            positionToUpdate.Price.SetValueWithValueChanged(dividedPosition.PositionValueNet.Value, operationArgs);
            positionToUpdate.PriceGross.SetValueWithValueChanged(dividedPosition.PositionValueGross.Value, operationArgs);
            positionToUpdate.Quantity.SetValueWithValueChanged(1, operationArgs);

            positionToUpdate.SetModified();

            var dividedAdvanceInvoicesPositions = new List<AdvanceInvoiceDivisionPositionLight>();
            foreach (var divisionPosition in dividedPosition.AdvanceInvoiceDivisionPositions.GetItems<AdvanceInvoiceDivisionPosition>())
            {
                dividedAdvanceInvoicesPositions.Add(new AdvanceInvoiceDivisionPositionLight()
                {
                    OldForeignOrderNodeId = divisionPosition.OldForeignOrderNodeId.Value,
                    NewForeignOrderNodeId = positionToUpdate.NodeId.Value,

                    OldForeignOrderPositionId = divisionPosition.OldForeignOrderPositionId.Value,
                    OldForeignOrderOrdinalNumber = divisionPosition.OldForeignOrderOrdinalNumber.Value,
                    NewForeignOrderOrdinalNumber = positionToUpdate.OrdinalNumber.Value.GetValueOrDefault(),
                    DocumentId = divisionPosition.DocumentId.Value,
                    PositionId = divisionPosition.PositionId.Value,
                    IsNewPosition = divisionPosition.IsNewPosition.Value,
                    SettledValueGross = divisionPosition.SettledValueGross.Value,
                    OldValueGross = divisionPosition.OldValueGross.Value,
                    NewValueGross = divisionPosition.NewValueGross.Value,
                });
            }
            (positionToUpdate.AdvanceInvoiceDivisionPositions as IMetadataDTOWrapper).Xml = "<AdvanceInvoiceDivisionPositions />";
            // The new position's invoice list was reset to an empty element just above. This makes
            // it hold only the part's entries, each pointing from the old node to this new node
            // and ordinal.
            positionToUpdate.AdvanceInvoiceDivisionPositions.AddItems(dividedAdvanceInvoicesPositions, AdvanceInvoiceDivisionPositionLight.Props);
        }

        /// <summary>
        /// Applies the confirmed division to the document. If the window returned fewer parts than
        /// NumberOfItemsAfterSplit, the document is returned unchanged. Otherwise part 0 rewrites
        /// the original and each later part is appended.
        /// </summary>
        private OperationResult JoinForeginOrderWithDividedPositions(ForeignOrderPositionDivision foreignOrderPositionDivision, ForeignOrderPosition position, ForeignOrderDocument doc, ExecuteOperationArgs operationArgs)
        {
            // The count is taken before any additions, because AddNewDividedPosition grows the
            // collection.
            var exsistingDocumentPositionsCount = doc.DocumentPositions.Count;
            if (foreignOrderPositionDivision.ForeignOrderDivisionPositions.Count < foreignOrderPositionDivision.NumberOfItemsAfterSplit.Value)
            {
                return metadataDTOFactory.GetResult(doc, operationArgs);
            }
            var dividedPositions = foreignOrderPositionDivision.ForeignOrderDivisionPositions.GetItems<ForeignOrderPositionDivisionPosition>();
            for (int i = 0; i < dividedPositions.Count; i++)
            {
                if (i == 0)
                {
                    UpdateDividedPosition(doc, position, dividedPositions[i], operationArgs);
                }
                else
                {
                    // New ordinals continue after the existing positions. For example, with 5
                    // positions and 3 parts, the original keeps its number and the new positions
                    // get 6 and 7.
                    AddNewDividedPosition(doc, position, dividedPositions[i], operationArgs, oridinalNumber: exsistingDocumentPositionsCount + i);
                }
            }

            (doc.DocumentPositions as IMetadataDTOWrapper).SetModified();
            // The positions collection is marked modified before the document result is built, so
            // the added and changed positions are part of it.
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Builds the popup title; the date part is left out when there is no date. For example,
        /// number ZZ/1 with a date and a contractor name gives the number followed by "(date,
        /// name)". The short date follows the current culture.
        /// </summary>
        public string BuildWindowTitle(string orderNumber, DateTime? date, string contractorPosfix)
        {
            var dateString = date.HasValue ? date.Value.ToShortDateString() + ", " : "";
            var title = "Podział pozycji zamówienia " + orderNumber + " (" + dateString + contractorPosfix + ")";
            return title;
        }

        /// <summary>
        /// Opens the division editor with its own data-operations service from the factory,
        /// metadata keyed "ForeignOrderPositionDivision" and the DTO's XML as initial data. The
        /// returned result carries the pressed button and the edited XML.
        /// </summary>
        private PopupServiceResult ShowForeignOrderPositionDivisionWindow(ForeignOrderPositionDivision foreignOrderPositionDivision, ForeignOrderDocument doc)
        {
            ForeignOrderPositionDivisionDataOperationsServiceWithGUI dataService =
                serviceFactory.ConstructService(typeof(ForeignOrderPositionDivisionDataOperationsServiceWithGUI)) as ForeignOrderPositionDivisionDataOperationsServiceWithGUI;
            PopupServiceArgs popupServiceArgs = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml("ForeignOrderPositionDivision"),
                UiMetadata = uIMetadataRepository.GetUIMetadata("ForeignOrderPositionDivision"),
                InitialData = foreignOrderPositionDivision.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = dataService
            };
            var title = BuildWindowTitle(doc.DocumentNumber.Value, doc.OperationDate.Value, doc.ContractorData.Name.Value);
            PopupServicePresentationArgs popupServicePresentationArgs = new PopupServicePresentationArgs
            {
                Title = title,
                Width = 1000,
                Height = 500,
                WindowType = WindowType.LayoutControlWindow,
                IsSingleInstanceWindow = false
            };

            return popupUIService.Show(popupServiceArgs, popupServicePresentationArgs);
        }

        /// <summary>
        /// Asks for a single permission and reads the first entry. No entry or a null access value
        /// counts as no access.
        /// </summary>
        private bool HasAccess(string permissionId)
        {
            return _operationsPermissionsService.GetPermissionsData(new List<string>
            {
                permissionId
            })
                .FirstOrDefault()?.Access ?? false;
        }

        /// <summary>
        /// CRUD operation names are never served here and return null; other names are looked up in
        /// the list for the given path.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
                return null;
            return GetOperations(dataXPath: dataXPath).GetOperationByName(operationName: operationName);
        }

        /// <summary>
        /// Only the positions path of the foreign order document gets the division operation, with
        /// execution priority 100. Any other path gets an empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> dataOperations = new List<DataOperation>();

            if (dataXPath == XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions"))
            {
                dataOperations.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, "ShowForeignOrderPositionDivision", "BuildIn")
                    { ExecutionPriority = 100, }
                });
            }
            return dataOperations;
        }

        /// <summary>
        /// Lists the one data path this service handles; a new array is built on each access.
        /// </summary>
        public static IList<string> DataXPaths => new string[]
        {
             XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions"),
        };

        /// <summary>
        /// Error result naming both the operation and the data path. CanExecuteOperation and
        /// ExecuteOperation use it for every name other than the division operation.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }
    }
}
