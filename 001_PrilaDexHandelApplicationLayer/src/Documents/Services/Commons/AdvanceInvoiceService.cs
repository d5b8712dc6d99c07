/*
 * Creates advance invoices (sale documents) from a foreign order, and finds the document types
 * they use. CreateAdvanceInvoice starts a "New" operation through the main data operations service
 * and fills the header from the foreign order and the parameters. It then adds positions according
 * to the chosen payment breakdown and saves with "UpdateWithoutValidation". Last, it copies custom
 * fields, dimensions and the parameters onto the saved document. One ExecuteOperationArgs object
 * and its parameter dictionary are used for both operations, and any run that does not reach the
 * end aborts the operation it started.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using ICustomFieldsService = PrilaDex.Handel.Interfaces.Metadata.Repositories.ICustomFieldsService;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <inheritdoc />
    public class AdvanceInvoiceService : IAdvanceInvoiceService
    {
        /// <summary>
        /// Value compared with the validated payment registry id in
        /// FillAdvanceInvoiceDocumentHeaderWithData; when the id equals it, the payment form is not
        /// copied from the foreign order.
        /// </summary>
        private const int NoneIdPaymentRegister = -1;

        private readonly IMainDataOperationsService mainDataOperationsService;
        private readonly ILoginService loginService;
        private readonly ICardIndexFormsNavigator formsNavigator;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IAccountingSchemeRepository accountingSchemeRepository;
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository;
        private readonly ICustomFieldsService customFieldsService;
        private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IAdvanceInvoicePositionsService advanceInvoicePositionsService;
        private readonly IDimensionsService dimensionsService;
        private readonly IHmfCurrencyManager hmfCurrencyManager;
        private readonly IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService;
        private readonly IVatCalculationService vatCalculationService;
        /// <summary>
        /// Built in the constructor from the BAS update subscription; used only to publish an
        /// update notice for the source foreign order once an advance invoice is saved.
        /// </summary>
        private readonly BasUpdateHelper basUpdateHelper;
        private readonly ITaxCategoryService _taxCategoryService;
        /// <summary>
        /// Stores the injected services; the only derived member is basUpdateHelper, which wraps
        /// the subscription.
        /// </summary>
        public AdvanceInvoiceService(
            IMainDataOperationsService mainDataOperationsService,
            ILoginService loginService,
            ICardIndexFormsNavigator formsNavigator,
            IDocumentTypeRepository documentTypeRepository,
            IMetadataDTOFactory metadataDTOFactory,
            IContractorsRepository contractorsRepository,
            IAccountingSchemeRepository accountingSchemeRepository,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IParametersAdvanceInvoiceRepository parametersAdvanceInvoiceRepository,
            ICustomFieldsService customFieldsService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            ISalePositionCalculationService salePositionCalculationService,
            IAdvanceInvoicePositionsService advanceInvoicePositionsService,
            IDimensionsService dimensionsService,
            IHmfCurrencyManager hmfCurrencyManager,
            IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService,
            IVatCalculationService vatCalculationService,
            IBasUpdateSubscription basUpdateSubscription,
            ITaxCategoryService taxCategoryService)
        {
            this.mainDataOperationsService = mainDataOperationsService;
            this.loginService = loginService;
            this.formsNavigator = formsNavigator;
            this.documentTypeRepository = documentTypeRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.contractorsRepository = contractorsRepository;
            this.accountingSchemeRepository = accountingSchemeRepository;
            this.relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            this.parametersAdvanceInvoiceRepository = parametersAdvanceInvoiceRepository;
            this.customFieldsService = customFieldsService;
            this.saleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.advanceInvoicePositionsService = advanceInvoicePositionsService;
            this.dimensionsService = dimensionsService;
            this.hmfCurrencyManager = hmfCurrencyManager;
            this.paymentRegistryValidationService = paymentRegistryValidationService;
            this.vatCalculationService = vatCalculationService;
            _taxCategoryService = taxCategoryService;
            basUpdateHelper = new BasUpdateHelper(basUpdateSubscription);
        }

        public DocumentType GetAdvanceInvoiceDocumentType(DocumentTypeEnum baseType, string documentTypeShortcut)
        {
            // Takes the types of the given base type and then the first active one whose Code
            // equals the shortcut; a null list from the repository gives null through the
            // null-conditional.
            var allDocumentTypes = documentTypeRepository.GetByCharacter(baseType);
            var documentTypeForegn = allDocumentTypes?.Where(x => x.Active && x.Code == documentTypeShortcut).FirstOrDefault();

            if (documentTypeForegn == null)
                return null;

            DocumentType documentType = null;
            // The matched type points to its advance invoice type by id, so a type without that
            // link also yields null; otherwise the result of GetById is returned as it is.
            if (documentTypeForegn.AdvanceInvoiceTypeId != null)
            {
                documentType = documentTypeRepository.GetById(documentTypeForegn.AdvanceInvoiceTypeId.Value);
            }

            return documentType;
        }

        /// <summary>
        /// Same lookup as GetAdvanceInvoiceDocumentType, but it follows CorrectionTypeId; null when
        /// no active type matches or the match has no correction type.
        /// </summary>
        public DocumentType GetAdvanceInvoiceCorrectionDocumentType(DocumentTypeEnum baseType, string documentTypeShortcut)
        {
            var allDocumentTypes = documentTypeRepository.GetByCharacter(baseType);
            var advanceInvoiceDocType = allDocumentTypes?.Where(x => x.Active && x.Code == documentTypeShortcut).FirstOrDefault();

            if (advanceInvoiceDocType == null)
                return null;

            if (advanceInvoiceDocType.CorrectionTypeId != null)
                return documentTypeRepository.GetById(advanceInvoiceDocType.CorrectionTypeId.Value);

            return null;
        }


        /// <summary>
        /// Returns an error or cancel result instead of throwing; the finally block and the success
        /// flag make sure a failed or cancelled run aborts the operation begun by "New".
        /// </summary>
        public OperationResult CreateAdvanceInvoice(AdvanceInvoiceParameters advanceInvoiceParameters, DocumentType advanceInvoiceDocumentType)
        {
            var operationArgs = CreateNewOperationArgs(advanceInvoiceDocumentType, advanceInvoiceParameters);

            OperationResult createdOperationResult = null;

            // Set true only after every step succeeds; until then the finally block treats the run
            // as failed.
            var createSucceedWithoutAbortOperation = false;

            try
            {
                // If this first call throws, createdOperationResult stays null and the finally
                // block has nothing to abort.
                createdOperationResult = mainDataOperationsService.ExecuteOperation(operationArgs);
                var createdAdvInvoiceDoc = metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
                // The header fill returns false only when a currency is given and its exchange
                // rate is zero or less; the cancel result is returned and the finally block still
                // aborts, because the flag is false.
                if (!FillAdvanceInvoiceDocumentHeaderWithData(createdAdvInvoiceDoc, advanceInvoiceDocumentType, advanceInvoiceParameters))
                    return Result.Cancel(operationArgs,
                        "Operacja przerwana przez użytkownika.");

                CreatePositions(createdAdvInvoiceDoc, advanceInvoiceParameters);

                // Reuses the same args for the save. The casts hold because CreateNewOperationArgs
                // builds the parameters as a Dictionary<string, object>.
                operationArgs.OperationName = "UpdateWithoutValidation";
                ((Dictionary<string, object>)operationArgs.OperationParams)["IsEdited"] = true;
                ((Dictionary<string, object>)operationArgs.OperationParams)["NoLock"] = true;
                createdOperationResult = mainDataOperationsService.ExecuteOperation(operationArgs);

                // An error result here also leads to AbortOperation in finally, since
                // createdOperationResult is not null and the flag is still false.
                if (createdOperationResult == null || createdOperationResult.IsError || createdOperationResult.ResultData == null)
                {
                    return Result.Error(operationArgs, "Nie udało się utworzyć faktury zaliczkowej");
                }

                // Rebuilds the DTO from the saved data so that its Id is the stored document's id,
                // which the copy steps below need.
                createdAdvInvoiceDoc = metadataDTOFactory.CreateFromData<SaleDocument>(createdOperationResult.ResultData);
                // Custom fields and dimensions are copied at database level from the foreign order
                // to the new document, so they need both ids to exist.
                customFieldsService.CopyCustomFieldsFromForeignOrderToSaleDocument(advanceInvoiceParameters.ForeignOrderDocument.Id.Value, createdAdvInvoiceDoc.Id.Value);
                dimensionsService.CopyDimensionsFromBaseDocument(createdAdvInvoiceDoc.Id.Value, loginService.CurrentUser.Id, advanceInvoiceParameters.ForeignOrderDocument.Id.Value, "");

                parametersAdvanceInvoiceRepository.AddParametersAdvanceInvoice(createdAdvInvoiceDoc.Id.Value, advanceInvoiceParameters);

                var basUpdateOperationType = BasUpdateConverter.Convert("Update");
                // Notifies subscribers that the source foreign order ("ZO") changed, now that an
                // advance invoice is linked to it.
                basUpdateHelper.Publish("ZO", advanceInvoiceParameters.ForeignOrderDocument.Id.Value, basUpdateOperationType);

                createSucceedWithoutAbortOperation = true;

                return new OperationResult(operationArgs, createdOperationResult);
            }
            catch (Exception e)
            {
                return Result.Error(operationArgs, "Nie udało się utworzyć faktury zaliczkowej", e);
            }
            finally
            {
                if (!createSucceedWithoutAbortOperation && createdOperationResult != null)
                    mainDataOperationsService.AbortOperation(operationArgs, createdOperationResult);
            }
        }

        /// <summary>
        /// Picks how the advance amount is split into positions. Only the VAT rate and proportional
        /// modes create positions; NotSelected, Manual and any unknown value leave the document
        /// without positions.
        /// </summary>
        private void CreatePositions(SaleDocument doc, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            var selectedBreakdown = (AdvanceInvoicePaymentBreakdown)advanceInvoiceParameters.AdvanceInvoicePaymentBreakdown.Value;

            switch (selectedBreakdown)
            {
                case AdvanceInvoicePaymentBreakdown.NotSelected:
                    return;
                case AdvanceInvoicePaymentBreakdown.BreakByVatRates:
                    CreatePositions_BreakByVatRates(doc, advanceInvoiceParameters);
                    return;
                case AdvanceInvoicePaymentBreakdown.Manual:
                    return; // no calculations
                case AdvanceInvoicePaymentBreakdown.BreakProportionally:
                    CreatePositions_BreakProportionally(doc, advanceInvoiceParameters);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Pairs breakdown rows with foreign order positions. It walks the positions in ascending
        /// Id and moves to the next row only when the ids match. Example: positions 3, 5, 8 and
        /// rows for 5 and 8; position 3 is skipped, 5 takes row 0, 8 takes row 1, and the loop then
        /// ends.
        /// </summary>
        private void CreatePositions(SaleDocument doc, IList<ForeignOrderPosition> foPositions, IEnumerable<AdvanceInvoiceBreakdownDTO> breakdownDTOs)
        {
            var breakdownDtoArray = breakdownDTOs.ToArray();
            var breakdownDtoIndex = 0;
            var parentsNodeIdOfSetElementWithNoForSettlementValue = new List<int>();
            // When the document has sets without elements, set elements are skipped here because
            // they are added together with their set.
            var areAnySets = doc.HasSetsWithoutElements();
            foreach (var foPosition in foPositions.OrderBy(a => a.Id.Value))
            {
                if (foPosition.IsElementOfSet.Value && areAnySets)
                    continue; // przeskok do kolejnego FO, zestawy elementów dodawane sa wraz z zestawem

                // Stops once every breakdown row is used, so any remaining foreign order positions
                // get no advance position.
                if (breakdownDtoIndex >= breakdownDtoArray.Length)
                    break;

                var foPositionId = foPosition.Id.Value;
                var itemId = breakdownDtoArray[breakdownDtoIndex].ForeignOrderPosId;
                if (foPositionId != itemId)
                    continue;

                var newPosition = doc.DocumentPositions.AddNew<SalePosition>();
                // Keeps the foreign order's NodeId so that set parents can later be found by
                // NodeId.
                newPosition.NodeId.Value = foPosition.NodeId.Value;
                advanceInvoicePositionsService.FillAdvanceInvoicePositionWithForeignOrderPositionData(newPosition, foPosition);

                var valueGross = breakdownDtoArray[breakdownDtoIndex].ValueGross;

                // A set element whose ForSettlement is below the allotted gross value has its
                // parent NodeId recorded; that set is recalculated after the loop.
                if (newPosition.IsElementOfSet.Value && newPosition.ForSettlement.Value < breakdownDtoArray[breakdownDtoIndex].ValueGross)
                    parentsNodeIdOfSetElementWithNoForSettlementValue.Add(newPosition.ParentId.Value);

                newPosition.ValueGross.Value = valueGross;
                newPosition.ValueGrossPLN.Value = valueGross;

                // Each position is one unit priced at its gross share, so the price and value are
                // equal; the PLN fields get the same amount without conversion.
                newPosition.Quantity.Value = 1;
                newPosition.EvidenceQuantity.Value = 1;
                newPosition.PriceGross.Value = valueGross;
                newPosition.PriceGrossPLN.Value = valueGross;
                newPosition.PriceListPriceGross.Value = valueGross;

                salePositionCalculationService.UpdateVatRegisterIncludingSets(newPosition, doc);

                breakdownDtoIndex++;
            }

            // Distinct prevents a set with several such elements from being recalculated more than
            // once.
            foreach (var setNodeId in parentsNodeIdOfSetElementWithNoForSettlementValue.Distinct())
            {
                var posToRecalculate = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
                                          .Where(a => a.NodeId == setNodeId).FirstOrDefault();
                salePositionCalculationService.CalculateProductSet(doc, null, posToRecalculate);
            }
            parentsNodeIdOfSetElementWithNoForSettlementValue.Clear();
            // Net, VAT and gross are worked out for all positions only after every gross value is
            // set, then the split payment flag is set from the result.
            vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);
            saleBaseDocumentBusinessService.SetSplitPayment(doc);
        }

        private void CreatePositions_BreakByVatRates(SaleDocument doc, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            var foPositions = advanceInvoiceParameters.ForeignOrderDocument.DocumentPositions.GetItems<ForeignOrderPosition>();
            // The repository splits the advance amount by VAT rates of the foreign order; the rows
            // feed the shared position pairing.
            var breakdownDtos = relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdownByVAT(
                advanceInvoiceParameters.ForeignOrderDocument.Id.Value,
                advanceInvoiceParameters.AdvanceInvoiceAmount.Value);

            CreatePositions(doc, foPositions, breakdownDtos);
        }

        private void CreatePositions_BreakProportionally(SaleDocument doc, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            var foPositions = advanceInvoiceParameters.ForeignOrderDocument.DocumentPositions.GetItems<ForeignOrderPosition>();
            // The repository splits the advance amount proportionally over the foreign order's
            // positions; the rows go through the same pairing as the VAT split.
            var breakdownDtos = relatedAdvanceInvoiceRepository.AdvanceInvoiceBreakdown(
                advanceInvoiceParameters.ForeignOrderDocument.Id.Value,
                advanceInvoiceParameters.AdvanceInvoiceAmount.Value);

            CreatePositions(doc, foPositions, breakdownDtos);
        }

        public CardIndexViewOpenResult OpenAdvanceInvoice(int id)
        {
            // Id 0 means no saved document, so no form is opened and null is returned.
            if (id == 0)
                return null;

            var openArgs = new OpenEditFormArgs("Dokument sprzedaży",
                                                FormState.Editing,
                                                id);
            return formsNavigator.OpenForm(openArgs);
        }

        /// <summary>
        /// Builds the arguments for the "New" operation on the SaleDocument path with Id 0. The
        /// type, register and base type come from the document type, and the department comes from
        /// the foreign order. The payment register is not set on the new document; the header fill
        /// sets PayRegistryId itself.
        /// </summary>
        private ExecuteOperationArgs CreateNewOperationArgs(DocumentType documentType, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            return new ExecuteOperationArgs(
                dataPath: XPathExtensions.JoinWithRoot("SaleDocument"),
                operationName: "New",
                operationParam: 0,
                operationParams: new Dictionary<string, object>
                {
                    { "Id", 0 },
                    { "IsEdited", false },
                    { "LastOperationResult", null },
                    { "NotificationDataName", "DK" },
                    { "DataName", "SaleDocument" },
                    { "TableName", "DK" },
                    { "LockOwner", 1 },
                    { "LockType", Tables.DK },
                    { "DocumentTypeId", documentType.Id },
                    { "DocumentBaseType", documentType.Type.ToString() },
                    { "RegistryId", documentType.RegisterId },
                    { "DepartmentId", advanceInvoiceParameters.ForeignOrderDocument.DepartmentId.Value },
                    { "InventoryId", 2 },
                    { "UserId", loginService.CurrentUser.Id },
                     {"NotSetPaymentRegistersOnNewDoc", true }
                });
        }

        /// <summary>
        /// Copies header data from the foreign order and the parameters onto the new document. It
        /// returns false only when a currency is set and its exchange rate is zero or less, which
        /// leads CreateAdvanceInvoice to cancel.
        /// </summary>
        private bool FillAdvanceInvoiceDocumentHeaderWithData(SaleDocument doc, DocumentType documentType, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            // With a contractor id the contractor is loaded from the repository, and nothing is
            // set if it is not found; without an id the foreign order's contractor XML is copied
            // as it is.
            if (advanceInvoiceParameters.ForeignOrderDocument.ContractorId.Value != null)
            {
                var contractor = contractorsRepository.GetContractor(advanceInvoiceParameters.ForeignOrderDocument.ContractorId.Value.Value);
                if (contractor != null)
                    doc.SetContractor(contractor);
            }
            else
                doc.ContractorData.Xml = advanceInvoiceParameters.ForeignOrderDocument.ContractorData.Xml;

            // Same rule for the receiver; a loaded receiver also gets the address named on the
            // foreign order.
            if (advanceInvoiceParameters.ForeignOrderDocument.ReceiverId.Value != null)
            {
                var receiver = contractorsRepository.GetContractor(advanceInvoiceParameters.ForeignOrderDocument.ReceiverId.Value.Value);
                if (receiver != null)
                {
                    doc.SetReceiver(receiver);
                    var receiverAddressName = advanceInvoiceParameters.ForeignOrderDocument.ReceiverAddressName.Value;
                    doc.SetReceiverAddress(receiver, receiverAddressName);
                }
            }
            else
                doc.ReceiverData.Xml = advanceInvoiceParameters.ForeignOrderDocument.ReceiverData.Xml;

            // An empty foreign order description is replaced with a text built from the
            // parameters' document number.
            doc.Description.Value = string.IsNullOrEmpty(advanceInvoiceParameters.ForeignOrderDocument.Description.Value) ? $"Do zamówienia: {advanceInvoiceParameters.DocumentNumber.Value}" : advanceInvoiceParameters.ForeignOrderDocument.Description.Value;

            if (!string.IsNullOrEmpty(advanceInvoiceParameters.Currency.Value))
            {
                doc.Currency.Value = advanceInvoiceParameters.Currency.Value;

                // The rate depends on the document's dates, type shortcut and base type, which the
                // "New" operation has already set.
                var exchangeRate = (decimal)hmfCurrencyManager.GetExchangeRate(doc.Currency.Value, doc.OperationDate.Value, doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (exchangeRate <= 0)
                    return false;
                doc.ExchangeRate.Value = exchangeRate;
                doc.ExchangeRatePIT.Value = exchangeRate;
            }

            doc.DepartmentId.Value = advanceInvoiceParameters.ForeignOrderDocument.DepartmentId.Value;

            doc.RegisterMethod.Value = advanceInvoiceParameters.ForeignOrderDocument.RegisterMethod.Value;
            // The foreign order's payment registry is checked against its department; the message
            // is passed for the validation service to show.
            doc.PayRegistryId.Value = paymentRegistryValidationService.ValidatedPaymentRegistryId(
                                        advanceInvoiceParameters.ForeignOrderDocument.PayRegistryId.Value,
                                        advanceInvoiceParameters.ForeignOrderDocument.DepartmentId.Value,
                                        "Brak uprawnień do rejestru płatności wybranego działu handlowego lub rejestr jest nieaktywny.");
            if (doc.PayRegistryId.Value != NoneIdPaymentRegister)
                doc.PaymentFormClientId.Value = advanceInvoiceParameters.ForeignOrderDocument.PaymentFormClientId.Value;

            doc.SplitPayment.Value = advanceInvoiceParameters.ForeignOrderDocument.SplitPayment.Value;
            doc.PriceKind.Value = 1;

            // Stores the shortcut of the type's accounting scheme, or an empty string when the
            // type has none.
            doc.AccountingPattern.Value = GetAccountingSchema(documentType.AccountingSchemaId);

            doc.RelatedForeignOrderDocumentId.Value = advanceInvoiceParameters.ForeignOrderDocument.Id.Value;
            doc.CalculateVatMethod.Value = advanceInvoiceParameters.ForeignOrderDocument.CalculateVatMethod.Value;

            doc.PublishInventoryDocumentMode.Value = 2;
            doc.ReservationType.Value = 0;

            // Called last, after the header values above are set.
            saleBaseDocumentBusinessService.SetPaymentDeadline(doc);
            return true;
        }

        /// <summary>
        /// Returns an empty string for no id and null when the id is given but no scheme is found.
        /// </summary>
        private string GetAccountingSchema(int? id)
        {
            if (!id.HasValue)
                return string.Empty;
            return accountingSchemeRepository.GetById(id.Value)?.Shortcut;
        }
    }
}
