/*
 * Builds corrections of sale documents and the positions inside them. OpenCorrectionDoc asks the
 * HMF factory for a new correction record. For advance invoices it first collects correction
 * parameters in a window and stores them. UpdateCorrectedDocument then reads the new record
 * through the main data operations, can rebuild its positions from an advance-invoice breakdown,
 * and writes it back before the edit form opens. Corrections are written as pairs: a compensating
 * position with the old values and a correction position with the new ones, both linked through
 * CorrectedPositionId. The remaining public methods build such pairs for currency-rate corrections
 * and answer buffer and exchange-rate queries.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ReservationTypes = PrilaDex.Handel.BusinessLayer.Enums.ReservationType;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Holds no state of its own apart from the injected services, so each call works only on the
    /// document and arguments passed to it or read through those services.
    /// </summary>
    public class CorrectionDocService : ICorrectionDocService
    {
        /// <summary>
        /// Collaborators injected through the constructor; none is replaced after construction.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly ICardIndexFormsNavigator formsNavigator;
        private readonly IRelatedDocumentsRepository relatedDocumentsRepository;
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IAdvanceInvoiceCorrectionParametersViewerService advanceInvoiceCorrectionParametersViewerService;
        private readonly IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository;
        private readonly IMainDataOperationsService mainDataOperationsService;
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IRelatedForeignOrderRepository relatedForeignOrderRepository;
        private readonly IAdvanceInvoicePositionsService advanceInvoicePositionsService;

        /// <summary>
        /// Stores each dependency as given, with no null checks, so a missing service only fails
        /// when a method first uses it.
        /// </summary>
        public CorrectionDocService(
            IMetadataDTOFactory metadataDTOFactory,
            IHmfSaleDocFactory hmfSaleDocFactory,
            ICardIndexFormsNavigator formsNavigator,
            IRelatedDocumentsRepository relatedDocumentsRepository,
            IDocumentPositionsIndexer documentPositionsIndexer,
            ISaleDocumentRepository saleDocumentRepository,
            ISalePositionCalculationService salePositionCalculationService,
            IAdvanceInvoiceCorrectionParametersViewerService advanceInvoiceCorrectionParametersViewerService,
            IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository,
            IMainDataOperationsService mainDataOperationsService,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IRelatedForeignOrderRepository relatedForeignOrderRepository,
            IAdvanceInvoicePositionsService advanceInvoicePositionsService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.formsNavigator = formsNavigator;
            this.relatedDocumentsRepository = relatedDocumentsRepository;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.saleDocumentRepository = saleDocumentRepository;
            this.salePositionCalculationService = salePositionCalculationService;
            this.advanceInvoiceCorrectionParametersViewerService = advanceInvoiceCorrectionParametersViewerService;
            this.parametersAdvanceInvoiceRepository = parametersAdvanceInvoiceRepository;
            this.mainDataOperationsService = mainDataOperationsService;
            this.relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            this.relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.advanceInvoicePositionsService = advanceInvoicePositionsService;
        }

        /// <summary>
        /// Returns early in three cases: the parameters window is cancelled, the factory returns id
        /// 0, or the update fails. Only when the update succeeds is the new correction opened in
        /// edit mode.
        /// </summary>
        public OperationResult OpenCorrectionDoc(ExecuteOperationArgs args)
        {
            var docToCorrect = this.metadataDTOFactory.Create<SaleDocument>(args, true);

            OperationResult openWindowResults = null;
            int createCorrectionIdResult;

            // Only advance invoices go through the parameters window; other documents go straight
            // to CreateCorrect, and openWindowResults stays null for them.
            if (docToCorrect.IsAdvanceInvoice())
            {
                var advanceInvoice = this.metadataDTOFactory.Create<SaleDocument>("SaleDocument", true);
                // If the document being corrected is itself a correction (CorrectedDocumentId >
                // 0), the window is shown for the document it corrects. Otherwise it is shown for
                // the document itself.
                advanceInvoice.Read(docToCorrect.CorrectedDocumentId.Value > 0 ? docToCorrect.CorrectedDocumentId.Value : docToCorrect.Id.Value);
                openWindowResults = this.advanceInvoiceCorrectionParametersViewerService.ShowParametersWindow(args, advanceInvoice);

                // Treats an error, a missing result or a plain false result as a cancel, and
                // returns the window result unchanged to the caller.
                if (openWindowResults.IsError || openWindowResults.ResultData == null || (openWindowResults.ResultData is bool && !(bool)openWindowResults.ResultData))
                {
                    return openWindowResults;
                }
            }

            // The factory returns the id of the new correction record, and 0 signals that nothing
            // was created.
            createCorrectionIdResult = this.hmfSaleDocFactory.CreateCorrect(docToCorrect.Id.Value);

            if (createCorrectionIdResult == 0)
            {
                return new OperationResult(args);
            }

            AdvanceInvoiceCorrectionParameters correctionParameters = null;

            // A non-null window result means the advance-invoice path ran, so its data is turned
            // into correction parameters. They are stored against the new correction id before the
            // positions are recalculated from them.
            if (openWindowResults != null)
            {
                correctionParameters = this.metadataDTOFactory.CreateFromData<AdvanceInvoiceCorrectionParameters>(openWindowResults?.ResultData);
                this.parametersAdvanceInvoiceRepository.AddParametersAdvanceInvoiceCorrection(createCorrectionIdResult, correctionParameters);
            }

            // Passes the original document id, not the new correction id, as the corrected
            // document so the breakdown repositories can find the earlier figures.
            var result = this.UpdateCorrectedDocument(createCorrectionIdResult, docToCorrect.Id.Value, correctionParameters);

            if (result.IsError)
            {
                return new OperationResult(args, false, result.Messages);
            }

            // Opens the newly created correction record, not the source document, in the edit
            // form.
            var formParams = new OpenEditFormArgs("Dokument sprzedaży", FormState.Edit) { ItemId = createCorrectionIdResult };
            var openCorrectResults = this.formsNavigator.OpenForm(formParams);

            return new OperationResult(args, openCorrectResults);
        }

        /// <summary>
        /// Works in two steps through the same argument object: a Read with IsEdited false, then an
        /// UpdateWithoutValidation with IsEdited true. The read result is reused as the update
        /// data, so the position rebuild must happen between the two calls.
        /// </summary>
        private OperationResult UpdateCorrectedDocument(int createCorrectionIdResult, int correctedDocumentId, AdvanceInvoiceCorrectionParameters correctionParameters)
        {
            var dataPath = XPathExtensions.JoinWithRoot("SaleDocument");

            var readWithoutValidationAndTransactions = new Dictionary<string, object>
            {
                { "Id", createCorrectionIdResult },
                { "IsEdited", false },
            };

            // The operation parameters carry the Id and IsEdited flag the main data service uses
            // for this read.
            var readParams = new ExecuteOperationArgs(dataPath, "Read", createCorrectionIdResult, readWithoutValidationAndTransactions);
            var readOpResult = this.mainDataOperationsService.ExecuteOperation(readParams);

            // A null result, an error or missing data stops the process before anything is written
            // back.
            if (readOpResult == null || readOpResult.IsError || readOpResult.ResultData == null)
            {
                return Result.Error(readParams, "Nie udało się zapisać korekty");
            }

            // Without advance-invoice parameters, the read data is written back unchanged.
            if (correctionParameters != null)
            {
                var correctedResult = this.CorrectPositions(readOpResult.ResultData, correctedDocumentId, correctionParameters);

                if (correctedResult == null)
                {
                    return Result.Error(readParams, "Nie udało się skorygować dokumentu");
                }

                readOpResult.ResultData = correctedResult;
            }

            // The read argument object is reused: its data, operation name and IsEdited flag are
            // overwritten so the second call becomes the update of the same record.
            readParams.Data = readOpResult.ResultData;
            readParams.OperationName = "UpdateWithoutValidation";
            readParams.OperationParams["IsEdited"] = true;

            var updateOpResult = this.mainDataOperationsService.ExecuteOperation(readParams);

            return updateOpResult;
        }

        /// <summary>
        /// Starts the recursive search with an empty visited set; the search stops as soon as it
        /// finds a match.
        /// </summary>
        public bool HasRelatedPublishedDocsInBuffer(int docId)
        {
            return this.HasRelatedPublishedDocsInBuffer(docId, new HashSet<Tuple<int, int>>());
        }

        /// <summary>
        /// Only the BreakByVatRates and ByCurrency breakdowns rebuild positions. Any other
        /// breakdown, a document that cannot be built from the data, or a null breakdown list
        /// returns the original data untouched.
        /// </summary>
        private object CorrectPositions(object data, int correctedDocumentId, AdvanceInvoiceCorrectionParameters correctionParameters)
        {
            // PaymentBreakdown is stored as a number and cast to the enum, so it must hold one of
            // the enum's values for the comparisons below to match.
            AdvanceInvoicePaymentBreakdown paymentBreakdown = (AdvanceInvoicePaymentBreakdown)correctionParameters.PaymentBreakdown.Value;

            if (paymentBreakdown == AdvanceInvoicePaymentBreakdown.BreakByVatRates
                || paymentBreakdown == AdvanceInvoicePaymentBreakdown.ByCurrency)
            {
                var saleDocument = this.metadataDTOFactory.CreateFromData<SaleDocument>(data);

                if (saleDocument != null)
                {
                    // The breakdown is computed against the foreign order linked to the new
                    // correction, the original document id and the amount declared in the
                    // parameters window.
                    var relatedForeignOrderId = saleDocument.RelatedForeignOrderDocumentId.Value;
                    var declaredAmount = correctionParameters.DeclaredAmount.Value;
                    IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs = null;

                    switch (paymentBreakdown)
                    {
                        case AdvanceInvoicePaymentBreakdown.BreakByVatRates:
                            breakdownDTOs = this.relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdownByVAT(relatedForeignOrderId, correctedDocumentId, declaredAmount);
                            break;
                        case AdvanceInvoicePaymentBreakdown.ByCurrency:
                            breakdownDTOs = this.relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdown(relatedForeignOrderId, correctedDocumentId, declaredAmount);
                            break;
                    }

                    if (breakdownDTOs != null)
                    {
                        return this.CorrectPositions(saleDocument, breakdownDTOs);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Rebuilds every position of an advance-invoice correction from the breakdown lines. It
        /// snapshots the current positions and the foreign-order positions by Id, clears the
        /// document, adds positions back line by line, reindexes, recalculates and returns the
        /// document XML. Both ToDictionary calls throw if two positions share an Id.
        /// </summary>
        private object CorrectPositions(SaleDocument saleDocument, IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs)
        {
            // The snapshot is taken before DeleteAll so the old values stay available while the
            // position list is rebuilt.
            var correctedPositions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties);
            var correctedPositionsById = correctedPositions.ToDictionary(x => x.Id);
            var relatedForeignOrderId = saleDocument.RelatedForeignOrderDocumentId.Value;
            var relatedForeignOrderPositions = this.advanceInvoicePositionsService.GetRelatedForeignOrderPositions(relatedForeignOrderId);
            var relatedForeignOrderPositionsById = relatedForeignOrderPositions.ToDictionary(x => x.Id);

            // Clean
            saleDocument.DocumentPositions.DeleteAll();

            // Fill - Correction positions
            foreach (var breakdown in breakdownDTOs)
            {
                // A breakdown line whose foreign-order position is unknown is skipped entirely and
                // adds nothing to the document.
                var gross = breakdown.ValueGross;
                ReleatedForeignOrderPositionDto foPosition;

                if (relatedForeignOrderPositionsById.TryGetValue(breakdown.ForeignOrderPosId, out foPosition))
                {
                    SalePositionLight salePosition;

                    if (correctedPositionsById.TryGetValue(breakdown.CorrectedDocumentPosId, out salePosition))
                    {
                        // An unchanged gross amount re-adds the old position as it was. A changed
                        // amount adds a compensating position with the old gross and a correction
                        // position with the new gross; for example, 1000 becoming 600 gives a
                        // compensation of 1000 and a correction of 600.
                        if (gross == salePosition.ValueGross)
                        {
                            this.AppendAdvanceInvoicePositnion(saleDocument, salePosition);
                        }
                        else
                        {
                            this.AppendAdvanceInvoicePositnion(saleDocument, foPosition, salePosition, salePosition.ValueGross, salePosition.ValueGrossPLN, CreatePositionMode.Compensation);
                            this.AppendAdvanceInvoicePositnion(saleDocument, foPosition, salePosition, breakdown.ValueGross, breakdown.ValueGrossPLN, CreatePositionMode.Correction);
                        }

                        // Removing the matched position marks it as handled, so the compensating
                        // pass below does not pair it a second time.
                        correctedPositionsById.Remove(breakdown.CorrectedDocumentPosId);
                    }
                    else if (gross > 0)
                    {
                        this.AppendAdvanceInvoicePositnion(saleDocument, foPosition, null, breakdown.ValueGross, breakdown.ValueGrossPLN, CreatePositionMode.New);
                    }
                }
            }

            // Fill - Compensating positions
            if (correctedPositionsById.Count > 0)
            {
                // Goes through the original list, not the dictionary, so leftover positions are
                // added in their original order. Each leftover with a positive gross and a known
                // foreign-order position is cancelled by a compensation of its old gross plus a
                // correction of 0.
                foreach (var correctedPosition in correctedPositions)
                {
                    ReleatedForeignOrderPositionDto relatedForeignOrderPosition = null;

                    if (correctedPosition.ValueGross > 0
                        && correctedPositionsById.ContainsKey(correctedPosition.Id)
                        && relatedForeignOrderPositionsById.TryGetValue(correctedPosition.RelatedForeignOrderPositionId, out relatedForeignOrderPosition))
                    {
                        this.AppendAdvanceInvoicePositnion(saleDocument, relatedForeignOrderPosition, correctedPosition, correctedPosition.ValueGross, correctedPosition.ValueGrossPLN, CreatePositionMode.Compensation);
                        this.AppendAdvanceInvoicePositnion(saleDocument, relatedForeignOrderPosition, correctedPosition, 0, 0, CreatePositionMode.Correction);
                    }
                }
            }

            // Reindexing must come before the settlement and summary passes, which walk positions
            // in order and build paths from NodeId.
            this.documentPositionsIndexer.ReindexPositions(saleDocument);

            this.UpdateAdvanceInvoiceValuesForSettlement(saleDocument);
            this.UpdateAdvanceInvoiceSummary(saleDocument);
            saleDocument.SetModified();

            // Returns the XML behind the document's metadata wrapper, which replaces the read data
            // before the update in UpdateCorrectedDocument.
            return new XDocument((saleDocument?.MetadataService as DataAndUIMetadataWrapper).XmlData);
        }

        /// <summary>
        /// Re-adds an untouched position as a copy of its light view, limited to the correction
        /// property set.
        /// </summary>
        private void AppendAdvanceInvoicePositnion(SaleDocument saleDocument, SalePositionLight salePosition)
        {
            saleDocument.DocumentPositions.AddItem<SalePositionLight, SalePosition>(salePosition, SalePositionLightPropertyHelper.CorrectionProperties);
        }

        /// <summary>
        /// Builds one new position from the foreign-order position and sets the correction flags
        /// that match the mode. In Correction mode salePosition must not be null, because its ids
        /// are read directly; both Correction callers pass an existing position.
        /// </summary>
        private void AppendAdvanceInvoicePositnion(SaleDocument saleDocument, ReleatedForeignOrderPositionDto foPosition, SalePositionLight salePosition, decimal gross, decimal grossPLN, CreatePositionMode mode)
        {
            var position = saleDocument.DocumentPositions.AddNew<SalePosition>(null);
            // The old position is handed to the fill only for compensations, so new and correction
            // positions take their data from the foreign-order position alone.
            this.advanceInvoicePositionsService.FillAdvanceInvoicePositionWithForeignOrderPositionData(position, foPosition, null, null, mode == CreatePositionMode.Compensation ? salePosition : null);
            position.ReservationType.Value = (int)ReservationTypes.ReservNone;
            position.IsDocumentPosition.Value = true;
            // Quantity is always 1 with the unit gross price equal to the gross value, so quantity
            // times price gives back the requested gross amount.
            var quantity = 1;

            switch (mode)
            {
                case CreatePositionMode.New:
                    position.Compensation.Value = 0;
                    position.IsCorrectedPosition.Value = false;
                    position.IsCorrectionPosition.Value = false;
                    position.IsNewCorrectPosition.Value = true;
                    break;
                case CreatePositionMode.Compensation:
                    position.Compensation.Value = 1;
                    position.IsCorrectedPosition.Value = true;
                    position.IsCorrectionPosition.Value = false;
                    position.IsNewCorrectPosition.Value = false;
                    // A compensating position points at the position it cancels.
                    position.CorrectedPositionId.Value = salePosition.Id;
                    break;
                case CreatePositionMode.Correction:
                    position.Compensation.Value = 0;
                    position.IsCorrectedPosition.Value = false;
                    position.IsCorrectionPosition.Value = true;
                    position.IsNewCorrectPosition.Value = false;
                    // A correction points at the start of the chain: if the old position was
                    // itself a correction, its CorrectedPositionId is used, otherwise its own Id,
                    // so repeated corrections keep pointing at the first position.
                    position.CorrectedPositionId.Value = salePosition.CorrectedPositionId != 0 ? salePosition.CorrectedPositionId : salePosition.Id;
                    break;
            }

            position.CorrectedDocumentId.Value = saleDocument.CorrectedDocumentId.Value;
            position.CorrectedDocumentShortcut.Value = salePosition?.CorrectedDocumentShortcut;
            position.BaseType.Value = (int)saleDocument.BaseType.Value;

            position.ValueGross.Value = gross;
            position.ValueGrossPLN.Value = grossPLN;

            // These positions should not add to the sum of document
            var compensatingInAdvanceInvoice = (saleDocument.BaseType.Value == (int)SaleBaseType.AdvanceInvoice
               || saleDocument.BaseType.Value == (int)SaleBaseType.AdvanceInvoiceSettlement)
               && mode == CreatePositionMode.Compensation;

            if (!compensatingInAdvanceInvoice)
            {
                position.Value.Value = 0;
                position.ValuePLN.Value = 0;
            }

            position.Quantity.Value = quantity;
            position.EvidenceQuantity.Value = quantity;
            position.PriceGross.Value = gross;
            position.PriceGrossPLN.Value = grossPLN;

            if (!compensatingInAdvanceInvoice)
            {
                position.Price.Value = 0;
                position.PricePLN.Value = 0;
                position.PriceListPrice.Value = 0;
                position.PriceListPriceGross.Value = 0;
                position.ValueVat.Value = 0;
                position.ValueVatPLN.Value = 0;
            }

            // PriceTypeId is cleared here and set to the net category price later in
            // UpdateAdvanceInvoiceSummary.
            position.PriceTypeId.Value = 0;

            // The old position's VAT register is kept as a fallback, with 0 when there is no old
            // position, because UpdateVatRegister can leave the register at 0.
            var salePositionVR = salePosition?.VatRegister ?? 0;
            this.salePositionCalculationService.UpdateVatRegister(position, saleDocument);

            if (position.VatRegister.Value == 0)
            {
                position.VatRegister.Value = salePositionVR;
            }

            position.SetModified();
        }

        /// <summary>
        /// Walks the positions in document order. Each compensating position sets a running amount
        /// equal to its ForSettlement plus its gross and remembers its product. The next
        /// non-compensating position with that product receives the amount, and the remembered
        /// product is then cleared. For example, a compensation with ForSettlement 200 and gross
        /// 1000 gives the following correction a ForSettlement of 1200.
        /// </summary>
        private void UpdateAdvanceInvoiceValuesForSettlement(SaleDocument saleDocument)
        {
            var allPositions = saleDocument.DocumentPositions.GetItems<SalePosition>();
            var foProductId = 0;

            decimal settlementAmount = default(decimal);

            foreach (var position in allPositions)
            {
                if (position.Compensation.Value == 1)
                {
                    settlementAmount = position.ForSettlement.Value + position.ValueGross.Value;
                    foProductId = position.ProductId.Value;
                }
                else if (position.ProductId.Value == foProductId)
                {
                    position.ForSettlement.Value = settlementAmount;
                    foProductId = 0;
                }
            }
        }

        /// <summary>
        /// Recalculates each position as if the user had just edited its ValueGross, then
        /// recomputes the document's net, VAT and gross totals once at the end.
        /// </summary>
        private void UpdateAdvanceInvoiceSummary(SaleDocument saleDocument)
        {
            // The positions are taken into an array up front, so the loop runs over a fixed list
            // while each calculation changes the document.
            foreach (var position in saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties).ToArray())
            {
                position.PriceTypeId = (int)SalePriceCategoryType.NetCategoryPrice;
                // The path uses NodeId, so it depends on the reindexing done before this method is
                // called.
                var pathToChangedField = $"/SaleDocument/DocumentPositions/SalePosition[{position.NodeId}]/ValueGross";

                // UI modifies only ValueGross
                var request = new EfficientCalculationRequest
                {
                    Document = (SaleDocument)saleDocument,
                    Position = position.GetXSourceRow<SalePosition>(),
                    PositionLight = position,
                    Calculation = RecalculateVariant.EksploatacyjneObrotyAvansowe,
                    FieldPath = pathToChangedField,
                    Prices = false,
                    Multilink = true,
                };

                this.salePositionCalculationService.EfficientAdvanceInvoiceCalculation(request);
            }

            this.salePositionCalculationService.CalculateNetVatGrossValues(saleDocument);
        }

        /// <summary>
        /// Depth-first search over related documents. It first checks the direct relations for a
        /// buffered VAT invoice or corrected VAT invoice, then recurses into each relation. The id
        /// and document type pair is recorded before recursing, so each pair is expanded at most
        /// once and cycles end.
        /// </summary>
        private bool HasRelatedPublishedDocsInBuffer(int docId, HashSet<Tuple<int, int>> checkedDocuments)
        {
            var releatedDocs = relatedDocumentsRepository.GetRelatedDocumentsForDocument(docId, Tables.DK);

            if (releatedDocs.Any(d => d.Buffer == 1
                && (d.DocumentTypeId == (int)DocumentType.VatInvoice
                || d.DocumentTypeId == (int)DocumentType.CorrectedVATInvoice)))
            {
                return true;
            }
            else
            {
                foreach (var relDoc in releatedDocs)
                {
                    if (checkedDocuments.Add(new Tuple<int, int>(relDoc.Id, relDoc.DocumentTypeId)))
                    {
                        bool hasPublishedDocsInBuffer = this.HasRelatedPublishedDocsInBuffer(relDoc.Id, checkedDocuments);

                        if (hasPublishedDocsInBuffer)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces each given position with a compensating and correction pair. The original index
        /// is passed as the offset, the positions are reindexed afterwards, and the old exchange
        /// rate is recorded on the document before all positions are recalculated.
        /// </summary>
        public OperationResult AddCurrencyCorrectionPositions(SaleDocument doc, IList<SalePositionLight> positions, decimal oldCurrencyRate, ExecuteOperationArgs args)
        {
            // Iterates over a copy of the list because the loop inserts into the original list.
            positions.ToList().ForEach(pos =>
            {
                var correctionPos = CreateCorrectionPosition(doc, pos, pos._Index);
                positions.Insert(pos._Index, correctionPos);
            });

            doc.SetModified();

            documentPositionsIndexer.ReindexPositions(doc);
            doc.IsCurrencyRateCorrected.Value = true;
            doc.CurrencyRateCorrected.Value = oldCurrencyRate;
            salePositionCalculationService.CalculateNetVatGrossValuesAllPositions(doc);

            return metadataDTOFactory.GetResult(doc, args);
        }

        /// <summary>
        /// Turns the selected position into a compensating position and adds a matching correction
        /// position right after it. Settlement amounts are negated on the compensation and kept as
        /// they were on the correction, so 300 becomes -300 and +300.
        /// </summary>
        public SalePositionLight CreateCorrectionPosition(SaleDocument doc, SalePositionLight selectedPosition, int offset)
        {
            // The ids are captured before the selected position is changed below, and both new
            // positions are linked with them.
            var correctedPositionId = selectedPosition.Id;
            var correctedCompensationPositionId = selectedPosition.CorrectedPositionId != 0 ? selectedPosition.CorrectedPositionId : selectedPosition.Id;
            // For group corrections the positions point at the original document of the selected
            // position, otherwise at the document this correction corrects.
            var glownaYId = selectedPosition.IsGroupCorrection ? selectedPosition.OriginalDocumentId : doc.CorrectedDocumentId.Value;
            var compensatingPosition = selectedPosition;

            // Clearing Id and Guid lets the position be saved as a new record rather than an
            // update of the one it corrects.
            compensatingPosition.Id = 0;
            compensatingPosition.Guid = Guid.Empty;
            compensatingPosition.ReservationType = (int)ReservationTypes.ReservNone;
            compensatingPosition.Compensation = 1;
            compensatingPosition.IsDocumentPosition = true;
            compensatingPosition.IsCorrectedPosition = true;
            compensatingPosition.IsCorrectionPosition = false;
            compensatingPosition.IsNewCorrectPosition = false;
            compensatingPosition.CorrectedPositionId = correctedPositionId;
            compensatingPosition.CorrectedDocumentId = glownaYId;
            compensatingPosition.BaseType = (int)doc.BaseType.Value;
            // Shifts the compensating position by the offset; the correction is then placed one
            // index and node further.
            compensatingPosition._Index += offset;
            compensatingPosition.NodeId += offset;
            compensatingPosition._Modified = true;

            // The old VAT register is restored if UpdateVatRegister leaves it at 0; the correction
            // position gets no such fallback.
            var salePositionVR = compensatingPosition.VatRegister;
            salePositionCalculationService.UpdateVatRegister(compensatingPosition, doc);
            if (compensatingPosition.VatRegister == 0)
            {
                compensatingPosition.VatRegister = salePositionVR;
            }

            // The compensating position is written back into the document before its XML row is
            // read, so the settlement changes below apply to that row.
            doc.DocumentPositions.SetItem(compensatingPosition, SalePositionLightPropertyHelper.CorrectionProperties);

            var compensatingSalePosition = compensatingPosition.GetXSourceRow<SalePosition>();

            // Settlement positions are copied out as light values first, so their original amounts
            // survive the negation below and can be copied to the correction.
            var advanceInvoiceSettlementPositions = compensatingSalePosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props).ToList();

            for (var i = 0; i < compensatingSalePosition.AdvanceInvoiceSettlementPositions.Count; i++)
            {
                var settlementPosition = compensatingSalePosition.AdvanceInvoiceSettlementPositions.Get<AdvanceInvoiceSettlementPosition>(i);
                settlementPosition.SettlementAmount.Value = -advanceInvoiceSettlementPositions[i].SettlementAmount;
                // SalePositionId is cleared, so the settlement entry is not tied to the old
                // position's record.
                settlementPosition.SalePositionId.Value = 0;
            }

            // The correction starts as a copy of the selected position with the correction
            // property set. When a foreign-order position is found, its product, unit, description
            // and codes replace the copied ones.
            var correctionPosition = selectedPosition.Copy(SalePositionLightPropertyHelper.CorrectionProperties);
            var relatedForeignOrderPosition = this.relatedForeignOrderRepository.GetRelatedForeignOrderPositions(doc.RelatedForeignOrderDocumentId.Value, compensatingPosition.RelatedForeignOrderPositionId).FirstOrDefault();

            if (relatedForeignOrderPosition != null)
            {
                correctionPosition.ProductId = relatedForeignOrderPosition.ProductId;
                correctionPosition.UnitOfMeasurement = relatedForeignOrderPosition.UnitOfMeasurement;
                correctionPosition.Description = relatedForeignOrderPosition.Description;
                correctionPosition.CN = relatedForeignOrderPosition.CN;
                correctionPosition.CodePKWIU = relatedForeignOrderPosition.CodePKWIU;
                correctionPosition.PriceOfSetCalculatedBasedOfElements = relatedForeignOrderPosition.PriceOfSetCalculatedBasedOfElements;
                correctionPosition.IsSet = relatedForeignOrderPosition.IsSet;
                correctionPosition.RelatedPositionIdForDropdown = relatedForeignOrderPosition.Id;
            }

            correctionPosition.Id = 0;
            correctionPosition.Guid = Guid.Empty;
            correctionPosition.ReservationType = (int)ReservationTypes.ReservNone;
            correctionPosition.Compensation = 0;
            correctionPosition.IsDocumentPosition = true;
            correctionPosition.IsCorrectedPosition = false;
            correctionPosition.IsCorrectionPosition = true;
            correctionPosition.IsNewCorrectPosition = false;
            correctionPosition.CorrectedPositionId = correctedCompensationPositionId;
            correctionPosition.CorrectedDocumentId = glownaYId;
            correctionPosition.CorrectedDocumentShortcut = compensatingPosition.CorrectedDocumentShortcut;
            compensatingPosition.BaseType = (int)doc.BaseType.Value;
            correctionPosition._Index = compensatingPosition._Index + 1;
            correctionPosition.NodeId = compensatingPosition.NodeId + 1;
            correctionPosition._Modified = true;

            salePositionCalculationService.UpdateVatRegister(correctionPosition, doc);

            doc.DocumentPositions.AddItem<SalePositionLight, SalePosition>(correctionPosition, SalePositionLightPropertyHelper.CorrectionProperties);
            // Reads back the row just added at the correction's index and reuses the variable to
            // attach the copied settlement positions to that row.
            compensatingSalePosition = doc.DocumentPositions.Get<SalePosition>(correctionPosition._Index);

            // Recreates each settlement entry with its original values and amount. SalePositionId
            // is left at 0 so it is not linked to any existing record.
            for (var i = 0; i < advanceInvoiceSettlementPositions.Count; i++)
            {
                var settlementPosition = compensatingSalePosition.AdvanceInvoiceSettlementPositions.AddNew<AdvanceInvoiceSettlementPosition>(null);
                settlementPosition.Id.Value = advanceInvoiceSettlementPositions[i].Id;
                settlementPosition.DkzId.Value = advanceInvoiceSettlementPositions[i].DkzId;
                settlementPosition.DocumentDate.Value = advanceInvoiceSettlementPositions[i].DocumentDate;
                settlementPosition.DocumentNumber.Value = advanceInvoiceSettlementPositions[i].DocumentNumber;
                settlementPosition.ForeignOrderPositionId.Value = advanceInvoiceSettlementPositions[i].ForeignOrderPositionId;
                settlementPosition.ForSettlementAmount.Value = advanceInvoiceSettlementPositions[i].ForSettlementAmount;
                settlementPosition.SalePositionData.Value = advanceInvoiceSettlementPositions[i].SalePositionData;
                settlementPosition.SalePositionId.Value = 0;
                settlementPosition.SalePositionValueGross.Value = advanceInvoiceSettlementPositions[i].SalePositionValueGross;
                settlementPosition.AdvanceInvoiceAmount.Value = advanceInvoiceSettlementPositions[i].AdvanceInvoiceAmount;
                settlementPosition.SettlementAmount.Value = advanceInvoiceSettlementPositions[i].SettlementAmount;
                settlementPosition.SaleOrdinalNumber.Value = advanceInvoiceSettlementPositions[i].SaleOrdinalNumber;
                settlementPosition.RemainingAmount.Value = advanceInvoiceSettlementPositions[i].RemainingAmount;
                settlementPosition.IsSettled.Value = advanceInvoiceSettlementPositions[i].IsSettled;
            }

            return correctionPosition;
        }

        /// <summary>
        /// Id 0 means there is no original document and is reported as not corrected; otherwise the
        /// stored VAT exchange rate is compared exactly with the given rate.
        /// </summary>
        public bool IsCurrencyRateCorrected(int originalDocId, decimal exchangeRate)
        {
            if (originalDocId == 0)
                return false;

            var doc = saleDocumentRepository.Get(originalDocId);

            return doc.CurrencyRateVAT != exchangeRate;
        }

        /// <summary>
        /// Returns 0 for id 0 without a repository call; any other id reads the document's stored
        /// VAT exchange rate.
        /// </summary>
        public decimal GetDocumentCurrencyVATRate(int documentId)
        {
            if (documentId == 0)
                return 0;

            var document = saleDocumentRepository.Get(documentId);

            return document.CurrencyRateVAT;
        }

        /// <summary>
        /// Chooses which flags and CorrectedPositionId AppendAdvanceInvoicePositnion sets. New has
        /// no old position, Compensation cancels the old position's value, and Correction carries
        /// the new value for the same chain.
        /// </summary>
        private enum CreatePositionMode
        {
            New,
            Compensation,
            Correction,
        }
    }
}
