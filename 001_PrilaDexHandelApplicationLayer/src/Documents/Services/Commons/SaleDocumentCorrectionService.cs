/*
 * Builds correction documents for sale documents and adds currency-rate correction rows to an open
 * sale document. OpenCorrectionDoc first checks that no related documents sit in the buffer. For
 * advance invoices it collects correction parameters from a window. It then has the factory create
 * the correction record, reads that record back, rebuilds its positions from an advance-invoice
 * breakdown where the parameters ask for one, and saves it without validation. Position rebuilding
 * deletes every position and appends them again as unchanged, new, or compensation/correction
 * pairs, then recomputes settlement values, VAT and totals. The public helpers at the end read
 * currency rates of stored documents by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.MagazineOperations;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Settlements;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class SaleDocumentCorrectionService : ISaleDocumentCorrectionService
    {
        /// <summary>
        /// Wraps raw operation data and metadata arguments as typed DTOs such as SaleDocument; most
        /// reads and conversions in this class go through it.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IAdvanceInvoiceCorrectionParametersViewerService advanceInvoiceCorrectionParametersViewerService;
        private readonly IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository;
        private readonly IMainDataOperationsService mainDataOperationsService;
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IRelatedForeignOrderRepository relatedForeignOrderRepository;
        private readonly IAdvanceInvoicePositionsService advanceInvoicePositionsService;
        private readonly IBaseDocumentCorrectionService baseDocumentCorrectionService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly ITaxCategoryService _taxCategoryService;

        public SaleDocumentCorrectionService(IMetadataDTOFactory metadataDTOFactory,
            IHmfSaleDocFactory hmfSaleDocFactory,
            IDocumentPositionsIndexer documentPositionsIndexer,
            ISaleDocumentRepository saleDocumentRepository,
            ISalePositionCalculationService salePositionCalculationService,
            IAdvanceInvoiceCorrectionParametersViewerService advanceInvoiceCorrectionParametersViewerService,
            IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository,
            IMainDataOperationsService mainDataOperationsService,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IRelatedForeignOrderRepository relatedForeignOrderRepository,
            IAdvanceInvoicePositionsService advanceInvoicePositionsService,
            IBaseDocumentCorrectionService baseDocumentCorrectionService,
            IVatCalculationService vatCalculationService,
            ITaxCategoryService taxCategoryService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.saleDocumentRepository = saleDocumentRepository;
            this.salePositionCalculationService = salePositionCalculationService;
            this.advanceInvoiceCorrectionParametersViewerService = advanceInvoiceCorrectionParametersViewerService;
            this.parametersAdvanceInvoiceRepository = parametersAdvanceInvoiceRepository;
            this.mainDataOperationsService = mainDataOperationsService;
            this.relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            this.relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.advanceInvoicePositionsService = advanceInvoicePositionsService;
            this.baseDocumentCorrectionService = baseDocumentCorrectionService;
            this.vatCalculationService = vatCalculationService;
            this._taxCategoryService = taxCategoryService;
        }

        /// <summary>
        /// Runs the whole correction flow and stops at the first failure. Once CreateCorrect has
        /// returned a nonzero id, an error in a later step leaves that correction record in place
        /// with whatever was written to it.
        /// </summary>
        public OperationResult OpenCorrectionDoc(ExecuteOperationArgs args)
        {
            // The document the user asked to correct; its Id is the one passed to CreateCorrect.
            var doc = metadataDTOFactory.Create<SaleDocument>(args, true);
            // This runs before any record is created, so a buffered related document blocks the
            // operation with no side effects.
            var checkBufferResult = CheckDocumentsInBuffer(doc, args);
            if (checkBufferResult.IsError)
            {
                return new OperationResult(args, false, checkBufferResult.Messages);
            }

            OperationResult advanceInvoiceParameterResult = null;
            if (doc.IsAdvanceInvoice())
            {
                var correctedDocument = metadataDTOFactory.Create<SaleDocument>("SaleDocument", true);
                // If the selected advance invoice is itself a correction (CorrectedDocumentId >
                // 0), the parameters window is shown for the document it corrects. Otherwise it is
                // shown for the invoice itself. Example: selecting correction 42 of invoice 17
                // reads 17, while selecting invoice 17 reads 17.
                var correctedDocId = doc.CorrectedDocumentId.Value.GetValueOrDefault() > 0
                    ? doc.CorrectedDocumentId.Value.Value
                    : doc.Id.Value;
                correctedDocument.Read(correctedDocId, null);

                advanceInvoiceParameterResult =
                    advanceInvoiceCorrectionParametersViewerService.ShowParametersWindow(args, correctedDocument);

                // The window's result ends the flow when it is an error, when it carries no data,
                // or when its data is the boolean false. Any other data is treated as correction
                // parameters further down.
                if (advanceInvoiceParameterResult.IsError || advanceInvoiceParameterResult.ResultData == null || (advanceInvoiceParameterResult.ResultData is bool shouldCreate) && !shouldCreate)
                {
                    return advanceInvoiceParameterResult;
                }
            }

            // Returns the id of the new correction record. Zero is treated as "nothing created",
            // and the method then returns a plain result without an error message.
            int createCorrectionIdResult = hmfSaleDocFactory.CreateCorrect(doc.Id.Value);

            if (createCorrectionIdResult == 0)
            {
                return new OperationResult(args);
            }

            AdvanceInvoiceCorrectionParameters correctionParameters = null;

            // Only set for advance invoices that passed the window. Other documents go on with
            // null parameters, so their positions are saved as the factory created them.
            if (advanceInvoiceParameterResult != null)
            {
                correctionParameters = metadataDTOFactory.CreateFromData<AdvanceInvoiceCorrectionParameters>(advanceInvoiceParameterResult?.ResultData);
                // The parameters are stored against the new correction id before the positions are
                // rebuilt.
                parametersAdvanceInvoiceRepository.AddParametersAdvanceInvoiceCorrection(createCorrectionIdResult, correctionParameters);
            }


            // The selected document's own Id is passed as the corrected document id. The breakdown
            // queries in CorrectPositions use it to look up the values being corrected.
            var correcrection =
                    ModifyCorrectedDocument(doc, createCorrectionIdResult, doc.Id.Value, correctionParameters);
            if (correcrection.IsError)
            {
                return new OperationResult(args, false, correcrection.Messages);
            }

            // Called only after the save in ModifyCorrectedDocument has succeeded.
            baseDocumentCorrectionService.OpenCorrectionDoc(createCorrectionIdResult, "Dokument sprzedaży");

            return Result.Ok(args);
        }

        /// <summary>
        /// Looks up related foreign-order documents that are still in the buffer and turns a
        /// non-empty answer into an error. An empty or whitespace answer means the check passed.
        /// </summary>
        private OperationResult CheckDocumentsInBuffer(SaleDocument doc, ExecuteOperationArgs args)
        {
            string documentsInBuffer;
            // Advance invoices are checked through their related foreign order id with the flag
            // true. Other documents are checked through their own id with the flag false.
            if (doc.IsAdvanceInvoice())
            {
                documentsInBuffer = relatedForeignOrderRepository.GetForeignOrderRelatedDocumentInBuffer(true,
                    doc.RelatedForeignOrderDocumentId.Value);
            }
            else
            {
                documentsInBuffer = relatedForeignOrderRepository.GetForeignOrderRelatedDocumentInBuffer(false,
                    doc.Id.Value);
            }

            if (!string.IsNullOrWhiteSpace(documentsInBuffer))
            {
                return Result.Error(args,
                    BaseDocumentMessages.ForeignOrderRelatedDcumentInBuffer("utworzyć korekty do", doc.Name.Value,
                        doc.DocumentNumber.Value, documentsInBuffer));
            }
            return Result.Ok(args);
        }



        /// <summary>
        /// Builds a Read operation on the SaleDocument root for the new correction id. The same
        /// args object is later changed by SaveCorectedDocumentToDb, so it must be used for the
        /// read first.
        /// </summary>
        private ExecuteOperationArgs CreateReadArgs(int createCorrectionIdResult)
        {
            var xPath = XPathExtensions.JoinWithRoot("SaleDocument");
            var operationParams = new Dictionary<string, object> {{"Id", createCorrectionIdResult}, {"IsEdited", false} };

            return new ExecuteOperationArgs(xPath, "Read", createCorrectionIdResult, operationParams);
        }

        /// <summary>
        /// A null result, an error result, and a result without data all collapse into the same
        /// single error, so the caller cannot tell them apart.
        /// </summary>
        private OperationResult ReadCorectedDocumentFromDb(int createCorrectionIdResult, ExecuteOperationArgs args)
        {
            var operationResult = mainDataOperationsService.ExecuteOperation(args);
            if (operationResult == null || operationResult.IsError || operationResult.ResultData == null)
            {
                return Result.Error(args, "Nie udało się zapisać korekty");
            }

            return operationResult;
        }

        /// <summary>
        /// Changes the args that were used for the read in place: it sets the data, switches the
        /// operation to UpdateWithoutValidation, and sets IsEdited to true. These args are not
        /// meant to be reused for another read afterwards.
        /// </summary>
        private OperationResult SaveCorectedDocumentToDb(ExecuteOperationArgs operationArgs, object data)
        {
            operationArgs.Data = data;
            operationArgs.OperationName = "UpdateWithoutValidation";
            operationArgs.OperationParams["IsEdited"] = true;

            return mainDataOperationsService.ExecuteOperation(operationArgs);
        }

        /// <summary>
        /// Reads the freshly created correction, rebuilds its positions when advance-invoice
        /// parameters are given, copies IsSmeProcedure from the source document, and writes the
        /// result back.
        /// </summary>
        private OperationResult ModifyCorrectedDocument(SaleDocument sourceDocument,
            int createCorrectionIdResult, int correctedDocumentId, AdvanceInvoiceCorrectionParameters correctionParameters)
        {
            var args = CreateReadArgs(createCorrectionIdResult);

            var operationResult = ReadCorectedDocumentFromDb(createCorrectionIdResult, args);
            if (operationResult.IsError)
                return operationResult;

            if (correctionParameters != null)
            {
                // Returns either the original data unchanged or a new XDocument with the rebuilt
                // positions. A null result is reported as a correction failure.
                var correctedData = CorrectPositions(operationResult.ResultData, correctedDocumentId, correctionParameters);
                if (correctedData == null)
                    return Result.Error(args, "Nie udało się skorygować dokumentu");

                operationResult.ResultData = correctedData;
            }

            // The DTO is created over the same ResultData that is saved below, so the
            // IsSmeProcedure flag is set on that data before SaveCorectedDocumentToDb runs.
            var createdDoc = metadataDTOFactory.CreateFromData<SaleDocument>(operationResult.ResultData);
            createdDoc.IsSmeProcedure.Value = sourceDocument.IsSmeProcedure.Value;

            return SaveCorectedDocumentToDb(args, operationResult.ResultData);
        }

        /// <summary>
        /// Delegates to the shared correction service, passing the DK table and the two document
        /// type codes listed here.
        /// </summary>
        public bool HasRelatedPublishedDocsInBuffer(int docId)
        {
            return baseDocumentCorrectionService.HasRelatedPublishedDocsInBuffer(docId, Tables.DK, new List<int>{33, 88});
        }

        /// <summary>
        /// Only the BreakByVatRates and Position payment breakdowns rebuild positions. Any other
        /// breakdown, a null DTO, or a null breakdown list returns the read data untouched.
        /// </summary>
        private object CorrectPositions(object data, int correctedDocumentId, AdvanceInvoiceCorrectionParameters correctionParameters)
        {
            var paymentBreakdown = (AdvanceInvoicePaymentBreakdown)correctionParameters.PaymentBreakdown.Value;
            if (paymentBreakdown == AdvanceInvoicePaymentBreakdown.BreakByVatRates || paymentBreakdown == AdvanceInvoicePaymentBreakdown.Position)
            {
                var saleDocument = metadataDTOFactory.CreateFromData<SaleDocument>(data);

                if (saleDocument != null)
                {
                    var foId = saleDocument.RelatedForeignOrderDocumentId.Value;
                    // The declared amount from the parameters window is handed to the repository,
                    // which splits it into per-position gross values in the returned breakdown
                    // rows.
                    var totalDeclaredValue = correctionParameters.DeclaredAmount.Value;

                    IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs = null;
                    switch(paymentBreakdown)
                    {
                        case AdvanceInvoicePaymentBreakdown.BreakByVatRates:
                            breakdownDTOs = relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdownByVAT(foId, correctedDocumentId, totalDeclaredValue);
                            break;
                        case AdvanceInvoicePaymentBreakdown.Position:
                            breakdownDTOs = relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdown(foId, correctedDocumentId, totalDeclaredValue);
                            break;
                    }

                    if (breakdownDTOs != null)
                    {
                        return CorrectPositions(saleDocument, breakdownDTOs);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Collects positions from other versions of the foreign order that the breakdown refers
        /// to. An empty list is returned when the document is not a correction or has no related
        /// foreign order (id 0).
        /// </summary>
        private IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderVersionPositions(SaleDocument saleDocument,
            IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs)
        {
            var positions = new List<ReleatedForeignOrderPositionDto>();

            if (!saleDocument.IsCorrection.Value)
            {
                return positions;
            }
            var relatedForeignOrderId = saleDocument.RelatedForeignOrderDocumentId.Value;
            if (relatedForeignOrderId == 0)
            {
                return positions;
            }

            // Version ids are the foreign-order ids in the breakdown other than the document's
            // own. Example: breakdown rows with order ids 10, 10 and 12 for related order 10 give
            // the version ids [12].
            var versionIds = breakdownDTOs.Select(a => a.ForeignOrderId).Distinct()
                    .Where(a => a != relatedForeignOrderId).ToList();

            // Only position ids from rows of those other versions are kept. Each version's
            // positions are then filtered to this set, so unrelated positions of a version are not
            // added.
            var versionPositionIds = breakdownDTOs.Where(a => versionIds.Contains(a.ForeignOrderId))
                .Select(a => a.ForeignOrderPosId).ToList();

            foreach (var versionId in versionIds)
            {
                var versionPositions = advanceInvoicePositionsService.GetRelatedForeignOrderPositions(versionId).Where(a => versionPositionIds.Contains(a.Id)).ToList();
                positions.AddRange(versionPositions);
            }

            return positions;
        }

        /// <summary>
        /// Rebuilds the document's positions from the breakdown. Each breakdown row that matches a
        /// known foreign-order position either re-adds the source position unchanged, adds a
        /// compensation/correction pair, or adds a new position. Source positions that no row
        /// touched are zeroed out through a pair.
        /// </summary>
        private object CorrectPositions(SaleDocument saleDocument, IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs)
        {
            // This list is taken before DeleteAll, so it keeps the original positions and their
            // order. Position Ids must be unique because ToDictionary throws on a duplicate key.
            var salePositions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties);
            var salePositionById = salePositions.ToDictionary(x => x.Id);

            var foId = saleDocument.RelatedForeignOrderDocumentId.Value;
            var foPositions = advanceInvoicePositionsService.GetRelatedForeignOrderPositions(foId);
            var hasSetsWithoutElements = saleDocument.HasSetsWithoutElements();
            
            // Positions from other versions of the foreign order are only added when every set has
            // its elements. Otherwise only the current order's positions can be matched.
            if (!hasSetsWithoutElements)
            {
                foPositions.AddRange(GetRelatedForeignOrderVersionPositions(saleDocument, breakdownDTOs));
            }

            // Foreign-order position ids must be unique across the order and its versions, because
            // ToDictionary throws on a duplicate.
            var foPositionById = foPositions.ToDictionary(x => x.Id);

            // Every position is removed here. The loops below append them again in breakdown
            // order, followed by any leftover source positions.
            saleDocument.DocumentPositions.DeleteAll();

            foreach (var breakdownDto in breakdownDTOs)
            {
                var value = breakdownDto.ValueGross;
                // A breakdown row whose foreign-order position is unknown is skipped, so it adds
                // no position at all.
                if (foPositionById.TryGetValue(breakdownDto.ForeignOrderPosId, out var releatedForeignOrderPositionDto))
                {
                    if (salePositionById.TryGetValue(breakdownDto.CorrectedDocumentPosId, out var sourcePostion))
                    {
                        // A position needs new values when its gross differs from the breakdown.
                        // For a set with elements whose own gross is unchanged, the check goes on
                        // to its child positions, matched through ParentId and the set's NodeId.
                        var calculateNewValue = value != sourcePostion.ValueGross;
                        if (calculateNewValue == false && sourcePostion.IsSet && !hasSetsWithoutElements)
                        {
                            foreach (var childPosition in salePositionById.Where(s => s.Value.ParentId == sourcePostion.NodeId))
                            {
                                // Any child whose breakdown gross differs from its current gross
                                // marks the whole set for recalculation.
                                if (breakdownDTOs.FirstOrDefault(a => a.CorrectedDocumentPosId == childPosition.Value.Id).ValueGross != childPosition.Value.ValueGross)
                                {
                                    calculateNewValue = true;
                                    break;
                                }
                            }
                        }
                        
                        // With no change, the original position is re-added as it was. Example:
                        // source gross 100, breakdown gross 100 re-adds the position. A breakdown
                        // gross of 60 instead adds a compensation row at 100 and a correction row
                        // at 60.
                        if (!calculateNewValue) 
                        {
                            AppendAdvanceInvoicePositnion(saleDocument, sourcePostion);
                        }
                        else
                        {
                            AppendAdvanceInvoicePositnion(saleDocument, releatedForeignOrderPositionDto, sourcePostion, sourcePostion.ValueGross, sourcePostion.ValueGrossPLN, CreatePositionMode.Compensation);
                            AppendAdvanceInvoicePositnion(saleDocument, releatedForeignOrderPositionDto, sourcePostion, breakdownDto.ValueGross, breakdownDto.ValueGrossPLN, CreatePositionMode.Correction);
                        }
                        // Removing the handled id leaves in salePositionById only the source
                        // positions that no breakdown row matched. The loop below works on these.
                        salePositionById.Remove(breakdownDto.CorrectedDocumentPosId);
                    }
                    else if (0 < breakdownDto.ValueGross)
                    {
                        AppendAdvanceInvoicePositnion(saleDocument, releatedForeignOrderPositionDto, null, breakdownDto.ValueGross, breakdownDto.ValueGrossPLN, CreatePositionMode.New);
                    }
                }
            }

            // Walks the original list rather than the dictionary so that leftover positions keep
            // their document order.
            if (0 < salePositionById.Count)
            {
                foreach (var salePosition in salePositions)
                {
                    // A leftover position with positive gross and a known foreign-order position
                    // gets a compensation row at its old values and a correction row at zero.
                    // Example: gross 40 becomes compensation 40 and correction 0.
                    if (0 < salePosition.ValueGross && salePositionById.ContainsKey(salePosition.Id) && foPositionById.TryGetValue(salePosition.RelatedForeignOrderPositionId, out var releatedForeignOrderPositionDto))
                    {
                        AppendAdvanceInvoicePositnion(saleDocument, releatedForeignOrderPositionDto, salePosition, salePosition.ValueGross, salePosition.ValueGrossPLN, CreatePositionMode.Compensation);
                        AppendAdvanceInvoicePositnion(saleDocument, releatedForeignOrderPositionDto, salePosition, 0M, 0M, CreatePositionMode.Correction);
                    }
                }
            }
            
            // Reindexing must come before the settlement pass, which pairs rows by their order.
            documentPositionsIndexer.ReindexPositions(saleDocument);
            UpdateAdvanceInvoiceValuesForSettlement(saleDocument);
            UpdateAdvanceInvoiceSummary(saleDocument);

            saleDocument.SetModified();
            // Returns the wrapper's XML data as a new XDocument. The caller stores it as the
            // operation's ResultData, which is then saved.
            return new XDocument(((saleDocument as MetadataDTOWrapper)?.MetadataService
                as DataAndUIMetadataWrapper)
                    .XmlData);
        }

        /// <summary>
        /// Re-adds an unchanged source position, carrying only the properties listed in
        /// CorrectionProperties.
        /// </summary>
        private void AppendAdvanceInvoicePositnion(SaleDocument saleDocument,
            SalePositionLight salePosition)
        {
            saleDocument.DocumentPositions.AddItem<SalePositionLight, SalePosition>(salePosition, SalePositionLightPropertyHelper.CorrectionProperties);
        }

        /// <summary>
        /// New is a position the corrected document did not have. Compensation reverses an existing
        /// position at its old values, and Correction carries the new values for it.
        /// </summary>
        private enum CreatePositionMode { New, Compensation, Correction }

        /// <summary>
        /// Appends one advance-invoice position built from foreign-order data at quantity 1, with
        /// the given gross values. Callers pass a null salePosition only in New mode; the
        /// Compensation and Correction branches read its Id.
        /// </summary>
        private void AppendAdvanceInvoicePositnion(SaleDocument saleDocument, ReleatedForeignOrderPositionDto foPosition, SalePositionLight salePosition, decimal gross, decimal grossPLN, CreatePositionMode mode)
        {
            var newSourcePosition = saleDocument.DocumentPositions.AddNew<SalePosition>();
            // The source sale position is passed to the fill call only in Compensation mode. The
            // other modes take their data from the foreign-order position alone.
            advanceInvoicePositionsService.FillAdvanceInvoicePositionWithForeignOrderPositionData(
                newSourcePosition, foPosition,
                null, null, mode == CreatePositionMode.Compensation ? salePosition : null);

            newSourcePosition.ReservationType.Value = (int)ReservationType.None;
            newSourcePosition.IsDocumentPosition.Value = true;
            int quantity = 1;
            switch (mode)
            {
                case CreatePositionMode.New:
                    newSourcePosition.Compensation.Value = (int)Compensation.Off;
                    newSourcePosition.IsCorrectedPosition.Value = false;
                    newSourcePosition.IsCorrectionPosition.Value = false;
                    newSourcePosition.IsNewCorrectPosition.Value = true;
                    break; 
                
                case CreatePositionMode.Compensation:
                    newSourcePosition.Compensation.Value = (int)Compensation.On;
                    newSourcePosition.IsCorrectedPosition.Value = true;
                    newSourcePosition.IsCorrectionPosition.Value = false;
                    newSourcePosition.IsNewCorrectPosition.Value = false;
                    // The compensation row points at the position it reverses.
                    newSourcePosition.CorrectedPositionId.Value = salePosition.Id;
                    break;
                case CreatePositionMode.Correction:
                    newSourcePosition.Compensation.Value = (int)Compensation.Off;
                    newSourcePosition.IsCorrectedPosition.Value = false;
                    newSourcePosition.IsCorrectionPosition.Value = true;
                    newSourcePosition.IsNewCorrectPosition.Value = false;
                    // When the source is itself a correction row (nonzero CorrectedPositionId),
                    // the link goes to the position it corrected, so chains point at the first
                    // position. Example: CorrectedPositionId 7 links to 7, while 0 with Id 12
                    // links to 12.
                    newSourcePosition.CorrectedPositionId.Value = salePosition.CorrectedPositionId != 0 ? salePosition.CorrectedPositionId : salePosition.Id;
                    break;
            }
            newSourcePosition.CorrectedDocumentId.Value = saleDocument.CorrectedDocumentId.Value;
            // In New mode salePosition is null, so the shortcut is set to null.
            newSourcePosition.CorrectedDocumentShortcut.Value = salePosition?.CorrectedDocumentShortcut;
            newSourcePosition.BaseType.Value = (int)saleDocument.BaseType.Value;
            newSourcePosition.ValueGross.Value = gross;
            newSourcePosition.ValueGrossPLN.Value = grossPLN;
            
            // Compensation rows on documents of the two listed base types keep the net values and
            // prices that came from the fill call. All other rows get net amounts and VAT zeroed
            // below and keep only gross values.
            var isCompensationForProFormaOrAdvInvoice = (saleDocument.BaseType.Value == 158 || saleDocument.BaseType.Value == 160) && mode == CreatePositionMode.Compensation;
            if (!isCompensationForProFormaOrAdvInvoice)
            {
                newSourcePosition.Value.Value = 0;
                newSourcePosition.ValuePLN.Value = 0;
            }
            
            // With quantity 1, the gross price equals the gross value.
            newSourcePosition.Quantity.Value = quantity;
            newSourcePosition.EvidenceQuantity.Value = quantity;
            newSourcePosition.PriceGross.Value = gross;
            newSourcePosition.PriceGrossPLN.Value = grossPLN;
            
            if (!isCompensationForProFormaOrAdvInvoice)
            {
                newSourcePosition.Price.Value = 0;
                newSourcePosition.PricePLN.Value = 0;
                newSourcePosition.PriceListPrice.Value = 0;
                newSourcePosition.PriceListPriceGross.Value = 0;
                newSourcePosition.ValueVat.Value = 0;
                newSourcePosition.ValueVatPLN.Value = 0;
            }
            
            newSourcePosition.PriceTypeId.Value = 0;

            // The source position's VAT register is kept as a fallback. If the calculation service
            // leaves the register at 0, that value is used; in New mode the fallback is 0.
            var tempVatRegister = salePosition?.VatRegister ?? 0;
            salePositionCalculationService.UpdateVatRegisterIncludingSets(newSourcePosition, saleDocument);
            if (newSourcePosition.VatRegister.Value == 0)
            {
                newSourcePosition.VatRegister.Value = tempVatRegister;
            }
            
            newSourcePosition.SetModified();
        }

        /// <summary>
        /// Walks positions in document order. A compensation row stores its ForSettlement plus
        /// ValueGross and its product id. The next non-compensation row with the same product
        /// receives that sum and clears the pairing. Example: compensation with ForSettlement 20
        /// and gross 100 gives the following correction row 120.
        /// </summary>
        private void UpdateAdvanceInvoiceValuesForSettlement(SaleDocument saleDocument)
        {
            var positions = saleDocument.DocumentPositions.GetItems<SalePosition>();
            var productId = 0;
            var advanceInvoiceGross = 0m;
            foreach (var position in positions)
            {
                if (position.Compensation.Value == (int)Compensation.On)
                {
                    advanceInvoiceGross = position.ForSettlement.Value + position.ValueGross.Value;
                    productId = position.ProductId.Value;
                }
                else if (position.ProductId.Value == productId)
                {
                    position.ForSettlement.Value = advanceInvoiceGross;
                    productId = 0;
                }
            }
        }

        /// <summary>
        /// Documents that are not advance invoices get each position recalculated as if its
        /// ValueGross had been edited, with prices left alone. Every document then has its net, VAT
        /// and gross totals recomputed.
        /// </summary>
        private void UpdateAdvanceInvoiceSummary(SaleDocument saleDocument)
        {
            if (!saleDocument.IsAdvanceInvoice())
            {
                // ToArray takes a snapshot first, so the recalculation cannot affect the
                // collection being enumerated.
                foreach (var position in saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties).ToArray())
                {
                    position.PriceTypeId = 0;

                    // Example path for NodeId 3:
                    // /SaleDocument/DocumentPositions/SalePosition[3]/ValueGross.
                    var fieldPath = $"/{nameof(SaleDocument)}/{nameof(SaleDocument.DocumentPositions)}/{nameof(SalePosition)}[{position.NodeId}]/{nameof(SalePosition.ValueGross)}";
                    var calculationRequest = new EfficientCalculationRequest
                    {
                        Document = saleDocument,
                        Position = position.GetXSourceRow<SalePosition>(),
                        PositionLight = position,
                        Calculation = RecalculateVariant.Normal,
                        FieldPath = fieldPath,
                        Prices = false,
                        Multilink = true
                    };

                    salePositionCalculationService.EfficientCalculation(calculationRequest);
                }
            }
            vatCalculationService.CalculateNetVatGrossValues(saleDocument, 0, 0, false);
        }

        /// <summary>
        /// Builds a compensation/correction pair for each given position. It inserts the returned
        /// correction row into the caller's list at the position's current index, then reindexes,
        /// records the old currency rate and recalculates VAT for all positions.
        /// </summary>
        public OperationResult AddCurrencyCorrectionPositions(SaleDocument doc, IList<SalePositionLight> positions, decimal oldCurrencyRate, ExecuteOperationArgs args)
        {
            // Iterates a ToList snapshot, so the inserts into positions do not disturb the loop.
            // Each position's own index is passed as the offset for CreateCorrectionPosition.
            positions.ToList().ForEach(pos =>
            {
                var correctionPos = CreateCorrectionPosition(doc, pos, pos._Index);
                positions.Insert(pos._Index, correctionPos);
            });

            doc.SetModified();
            documentPositionsIndexer.ReindexPositions(doc);
            doc.IsCurrencyRateCorrected.Value = true;
            // The rate stored here is the one in effect before the correction, as passed in by the
            // caller.
            doc.CurrencyRateCorrected.Value = oldCurrencyRate;
            vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);


            return metadataDTOFactory.GetResult(doc, args);

        }

        /// <summary>
        /// Turns the selected position into a compensation row and adds a correction row right
        /// after it. The correction row moves the settlement amounts, and its foreign-order data is
        /// refreshed unless this is a group correction. Returns the correction row.
        /// </summary>
        public SalePositionLight CreateCorrectionPosition(SaleDocument doc, SalePositionLight selectedPosition, int offset)
        {
            // Captured before Id is cleared below, so the compensation row can point at the
            // original position.
            int correctedPositionId = selectedPosition.Id;
            // The correction row links to the first position in a chain: the selected position's
            // CorrectedPositionId when it is nonzero, otherwise its own Id.
            int tempcorrectedPositionId = selectedPosition.CorrectedPositionId != 0 ? selectedPosition.CorrectedPositionId : selectedPosition.Id;
            // A group correction takes the corrected document from the position's
            // OriginalDocumentId. Otherwise it uses the document's CorrectedDocumentId.
            int? correctedDocumentId = selectedPosition.IsGroupCorrection ? (int?)selectedPosition.OriginalDocumentId : doc.CorrectedDocumentId.Value;
            SalePositionLight correctionPosition = selectedPosition;

            // Id 0 and an empty Guid let the row be stored as a new record rather than an update
            // of the original.
            correctionPosition.Id = 0;
            correctionPosition.Guid = Guid.Empty;

            correctionPosition.ReservationType = (int)ReservationType.None;
            correctionPosition.Compensation = (int)Compensation.On;
            correctionPosition.IsDocumentPosition = true;
            correctionPosition.IsCorrectedPosition = true;
            correctionPosition.IsCorrectionPosition = false;
            correctionPosition.IsNewCorrectPosition = false;

            correctionPosition.CorrectedPositionId = correctedPositionId;
            correctionPosition.CorrectedDocumentId = correctedDocumentId;
            correctionPosition.BaseType = (int)doc.BaseType.Value;
            // The settlement value moves from the compensation row to the correction row. It is
            // saved here, zeroed on this row, and set on the copy further down.
            var tempForSettlementValue = correctionPosition.AdvanceInvoiceSettlementValueGross;
            correctionPosition.AdvanceInvoiceSettlementValueGross = 0;

            // Shifts the row's index and node id by the given offset before it is written back
            // with SetItem.
            correctionPosition._Index = correctionPosition._Index + offset;
            correctionPosition.NodeId = correctionPosition.NodeId + offset;

            correctionPosition._Modified = true;
            // The VAT register is kept as a fallback in case UpdateVatRegister leaves it at 0.
            var tempVatRegister = correctionPosition.VatRegister;
            vatCalculationService.UpdateVatRegister(correctionPosition, doc);
            if (correctionPosition.VatRegister == 0)
            {
                correctionPosition.VatRegister = tempVatRegister;
            }

            doc.DocumentPositions.SetItem(correctionPosition, SalePositionLightPropertyHelper.CorrectionProperties);

            var sourcePosition = correctionPosition.GetXSourceRow<SalePosition>();
            // The settlement rows are read into a list before being negated, so the list keeps the
            // original amounts. The correction row's settlement rows are copied from this list
            // below.
            var releatedForeignOrderSettlements =
                sourcePosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props).ToList();
            // Each settlement amount on the compensation row is negated. Example: 50 becomes -50,
            // while the correction row gets 50.
            for (var i = 0; i < sourcePosition.AdvanceInvoiceSettlementPositions.Count; i++)
            {
                sourcePosition.AdvanceInvoiceSettlementPositions.Get<AdvanceInvoiceSettlementPosition>(i).SettlementAmount.Value =
                    -releatedForeignOrderSettlements[i].SettlementAmount;
            }

            var correctionPositionCopy =
                selectedPosition.Copy(SalePositionLightPropertyHelper.CorrectionProperties);

            // For a normal correction, product, unit, description, codes, set flags and tax
            // category on the copy are refreshed from the matching foreign-order position, when
            // one is found. Group corrections keep the selected position's data.
            if (!doc.IsGroupCorrection.Value)
            {
                var releatedForeignOrderPositionDto = relatedForeignOrderRepository.GetRelatedForeignOrderPositions(doc.RelatedForeignOrderDocumentId.Value, correctionPosition.RelatedForeignOrderPositionId).FirstOrDefault();
                if (releatedForeignOrderPositionDto != null)
                {
                    correctionPositionCopy.ProductId = releatedForeignOrderPositionDto.ProductId;
                    correctionPositionCopy.UnitOfMeasurement = releatedForeignOrderPositionDto.UnitOfMeasurement;
                    correctionPositionCopy.Description = releatedForeignOrderPositionDto.Description;
                    correctionPositionCopy.CN = releatedForeignOrderPositionDto.CN;
                    correctionPositionCopy.CodePKWIU = releatedForeignOrderPositionDto.CodePKWIU;
                    correctionPositionCopy.PriceOfSetCalculatedBasedOfElements = releatedForeignOrderPositionDto.PriceOfSetCalculatedBasedOfElements;
                    correctionPositionCopy.IsSet = releatedForeignOrderPositionDto.IsSet;
                    correctionPositionCopy.RelatedPositionIdForDropdown = releatedForeignOrderPositionDto.Id;
                    correctionPositionCopy.OO = releatedForeignOrderPositionDto.OO;
                    correctionPositionCopy.TaxCategoryId = releatedForeignOrderPositionDto.TaxCategoryId; 
                }
            }

            correctionPositionCopy.Id = 0;
            correctionPositionCopy.Guid = Guid.Empty;

            correctionPositionCopy.ReservationType = (int)ReservationType.None;
            correctionPositionCopy.Compensation = (int)Compensation.Off;
            correctionPositionCopy.IsDocumentPosition = true;
            correctionPositionCopy.IsCorrectedPosition = false;
            correctionPositionCopy.IsCorrectionPosition = true;
            correctionPositionCopy.IsNewCorrectPosition = false;

            correctionPositionCopy.CorrectedPositionId = tempcorrectedPositionId;
            correctionPositionCopy.CorrectedDocumentId = correctedDocumentId;
            correctionPositionCopy.CorrectedDocumentShortcut = correctionPosition.CorrectedDocumentShortcut;
            correctionPositionCopy.VatUE = correctionPosition.VatUE;
            correctionPositionCopy.AdvanceInvoiceSettlementValueGross = tempForSettlementValue;
            correctionPosition.BaseType = (int)doc.BaseType.Value;
            // The correction row sits directly after the compensation row, at the next index and
            // node id.
            correctionPositionCopy._Index = correctionPosition._Index + 1;
            correctionPositionCopy.NodeId = correctionPosition.NodeId + 1;
            correctionPositionCopy._Modified = true;

            vatCalculationService.UpdateVatRegister(correctionPositionCopy, doc);

            doc.DocumentPositions.AddItem<SalePositionLight, SalePosition>(correctionPositionCopy, SalePositionLightPropertyHelper.CorrectionProperties);

            // The new row is looked up by its index right after AddItem, so its settlement
            // collection can be filled.
            var settlements =
                doc.DocumentPositions.Get<SalePosition>(correctionPositionCopy._Index)
                    .AdvanceInvoiceSettlementPositions;
            // Every settlement row from the list is copied to the correction row with its
            // original, non-negated amounts and ids.
            for (var i = 0; i < releatedForeignOrderSettlements.Count; i++)
            {
                var settlement = settlements.AddNew<AdvanceInvoiceSettlementPosition>();
                settlement.Id.Value = releatedForeignOrderSettlements[i].Id;
                settlement.DkzId.Value = releatedForeignOrderSettlements[i].DkzId;
                settlement.DocumentDate.Value = releatedForeignOrderSettlements[i].DocumentDate;
                settlement.DocumentNumber.Value = releatedForeignOrderSettlements[i].DocumentNumber;
                settlement.ForeignOrderPositionId.Value = releatedForeignOrderSettlements[i].ForeignOrderPositionId;
                settlement.ForSettlementAmount.Value = releatedForeignOrderSettlements[i].ForSettlementAmount;
                settlement.SalePositionData.Value = releatedForeignOrderSettlements[i].SalePositionData;
                settlement.SalePositionProductShortcut.Value = releatedForeignOrderSettlements[i].SalePositionProductShortcut;
                settlement.SalePositionValueGross.Value = releatedForeignOrderSettlements[i].SalePositionValueGross;
                settlement.SalePositionVatRateName.Value = releatedForeignOrderSettlements[i].SalePositionVatRateName;
                settlement.AdvanceInvoiceAmount.Value = releatedForeignOrderSettlements[i].AdvanceInvoiceAmount;
                settlement.SettlementAmount.Value = releatedForeignOrderSettlements[i].SettlementAmount;
                settlement.SaleOrdinalNumber.Value = releatedForeignOrderSettlements[i].SaleOrdinalNumber;
                settlement.RemainingAmount.Value = releatedForeignOrderSettlements[i].RemainingAmount;
                settlement.IsSettled.Value = releatedForeignOrderSettlements[i].IsSettled;
            }


            return correctionPositionCopy;
        }

        /// <summary>
        /// Id 0 means there is no original document, which is reported as no rate correction.
        /// Otherwise the stored VAT currency rate is compared with the given rate, and any
        /// difference counts as corrected.
        /// </summary>
        public bool IsCurrencyRateCorrected(int originalDocId, decimal exchangeRate)
        {
            if (originalDocId == 0)
            {
                return false;
            }

            return saleDocumentRepository.Get(originalDocId).CurrencyRateVAT != exchangeRate;
        }

        /// <summary>
        /// Returns 0 for id 0 without a lookup. Otherwise it returns the stored VAT currency rate.
        /// </summary>
        public decimal GetDocumentCurrencyVATRate(int documentId)
        {
            if (documentId == 0)
            {
                return 0;
            }

            return saleDocumentRepository.Get(documentId).CurrencyRateVAT;
        }

        /// <summary>
        /// Returns 0 for id 0 without a lookup. Otherwise it returns the stored CIT currency rate,
        /// which may differ from the VAT rate.
        /// </summary>
        public decimal GetDocumentCurrencyCITPITRate(int documentId)
        {
            if (documentId == 0)
            {
                return 0;
            }

            return saleDocumentRepository.Get(documentId).CurrencyRateCIT;
        }
    }
}
