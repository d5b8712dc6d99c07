/*
 * Converts sale documents and foreign order documents into HMF document generator fields and saves
 * them through that generator. After a successful save it stores custom field values and the links
 * between advance invoice settlements and foreign order positions. A save first builds the
 * generator from the header, contractor, KSeF, payment, VAT and the positions that need sending,
 * then edits the existing record or creates a new one. If the returned id is positive, the code
 * saves custom fields, rereads the document and then flushes the cached custom field values of
 * positions that had no id before the save. The instance list customFieldsUnsavedValuesCache
 * carries values from Save_CustomFields to that flush, so the reread must happen in between.
 * Failures in the generator and custom field steps are shown as warnings and give an id of 0
 * instead of throwing.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using PrilaDex.Handel.Interfaces.DataPersistence;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using ICustomFieldsService = PrilaDex.Handel.Interfaces.Metadata.Repositories.ICustomFieldsService;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.LockService.Interfaces.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Holds its repositories and the pending custom field cache as instance state, so cached
    /// entries from one save are flushed against whatever document is passed next to
    /// SaveCustomFieldsValuesFromUnsavedCache.
    /// </summary>
    public class IORecService : IIORecService
    {
        /// <summary>
        /// Placeholder written instead of a blank value for schematKs, katPodatkowa, JPK_V7,
        /// jpk_v7, KhKod and khNazwa; the other text fields receive string.Empty when they have no
        /// value.
        /// </summary>
        protected const string EmptyValue = "<pusty>";
        protected readonly IAdditionalFieldsRepository additionalFieldsRepository;
        protected readonly ICashRegistryRepository cashRegistryRepository;
        protected readonly IContractorsRepository contractorsRepository;
        protected readonly ICustomFieldsService customFieldsService;
        protected readonly IDepartmentRepository departmentRepository;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly IHmfOrderFactory hmfOrderFactory;
        protected readonly ILockService lockService;
        protected readonly IPaymentFormRepository paymentFormsRepository;
        protected readonly IProductRepository productRepository;
        protected readonly IVatRegistersRepository saleVatRegistersRepository;
        protected readonly IShowMessage showMessage;
        protected readonly IVatRatesRepository vatRatesRepository;
        protected readonly IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository;
        protected readonly IAdvanceInvoiceSettlementPositionsRepository advanceInvoiceSettlementPositionsRepository;
        private readonly IForeignOrderPositionDivisionService foreignOrderPositionDivisionService;
        protected readonly IDataMetadataService dataMetadataService;
        private readonly ITradePositionsRepository _tradePositionsRepository;

        /// <summary>
        /// Name of the root attribute in a metadata XDocument whose value is parsed as the Guid
        /// that classifies custom field definitions for documents or positions.
        /// </summary>
        protected const string CustomFieldsDefinitionIdName = "CustomFieldsDefinitionId";

        /// <summary>
        /// Position custom field values that could not be saved yet because the position still had
        /// Id 0; each entry finds its record id later through its XPath.
        /// </summary>
        protected readonly List<CustomFieldCacheDefinition> customFieldsUnsavedValuesCache;

        /// <summary>
        /// Only stores its dependencies and has no null checks, so a missing dependency shows up
        /// only when a method first uses it.
        /// </summary>
        public IORecService(IAdditionalFieldsRepository additionalFieldsRepository,
            ICashRegistryRepository cashRegistryRepository, IContractorsRepository contractorsRepository,
            ICustomFieldsService customFieldsService,
            IDepartmentRepository departmentRepository,
            IHmfSaleDocFactory hmfSaleDocFactory,
            IHmfOrderFactory hmfOrderFactory, ILockService lockService,
            IPaymentFormRepository paymentFormsRepository,
            IProductRepository productRepository,
            IVatRegistersRepository saleVatRegistersRepository, IShowMessage showMessage,
            IVatRatesRepository vatRatesRepository,
            IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository,
            IAdvanceInvoiceSettlementPositionsRepository advanceInvoiceSettlementPositionsRepository,
            IForeignOrderPositionDivisionService foreignOrderPositionDivisionService,
            IDataMetadataService dataMetadataService, ITradePositionsRepository tradePositionsRepository)
        {
            this.additionalFieldsRepository = additionalFieldsRepository;
            this.cashRegistryRepository = cashRegistryRepository;
            this.contractorsRepository = contractorsRepository;
            this.customFieldsService = customFieldsService;
            this.departmentRepository = departmentRepository;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.hmfOrderFactory = hmfOrderFactory;
            this.lockService = lockService;
            this.paymentFormsRepository = paymentFormsRepository;
            this.productRepository = productRepository;
            this.saleVatRegistersRepository = saleVatRegistersRepository;
            this.showMessage = showMessage;
            this.vatRatesRepository = vatRatesRepository;
            this.relationsRepository = relationsRepository;
            this.advanceInvoiceSettlementPositionsRepository = advanceInvoiceSettlementPositionsRepository;
            this.foreignOrderPositionDivisionService = foreignOrderPositionDivisionService;
            this.dataMetadataService = dataMetadataService;
            // Starts empty for each instance; entries are added in Save_CustomFields and removed
            // only by SaveCustomFieldsValuesFromUnsavedCache.
            customFieldsUnsavedValuesCache = new List<CustomFieldCacheDefinition>();
            _tradePositionsRepository = tradePositionsRepository;
        }

        /// <summary>
        /// Returns the saved document id, or 0 when the generator save fails or Edit reports a
        /// non-zero result; nOptimization is passed through to Edit only.
        /// </summary>
        public int Save_SaleDocument(SaleDocument document, ExecuteOperationArgs operationArgs, int nOptimization = 0)
        {
            // The document and position metadata are loaded once because Save_CustomFields reads
            // the custom field classification Guid from each of them.
            var docXmlDoc = dataMetadataService.GetDataMetadataXDoc("SaleDocument");
            // The settlement steps below read Id, NodeId, BaseType and RelationsZp from this
            // parsed copy and not through the wrapper, so they see the document as it was sent.
            var docXml =
                XDocument.Parse(((MetadataDTOWrapper)document).Xml); // tworzymy kopie xmla, by móc nim swobodnie zarządzać
            var posXmlDoc = dataMetadataService.GetDataMetadataXDoc("SalePosition");
            // Direct children named SalePosition of this element are the rows scanned by both
            // advance invoice settlement steps.
            var posXml = docXml.Root.Element("DocumentPositions");
            var showValidationMessages = true;

            // When the parameter is absent, validation messages stay enabled; when it is present,
            // its boolean value alone decides whether SaveIoRecDoc_SaleDocument asks Edit to show
            // them.
            if (operationArgs.TryGetParam("StopAtValidationWarning", out bool stopAtValidationWarning))
            {
                //Parametry modyfikujące obsługę błędów walidacji
                showValidationMessages = stopAtValidationWarning;
            }

            // Runs before the document itself is saved, so the repository receives the position
            // pairs even if the save below returns 0.
            Save_AdvanceInvoiceSettlementSaleDocument(docXml, posXml);
            var docId = SaveIoRec_SaleDocument(document, showValidationMessages, nOptimization);
            // Every step after the save depends on a real id, so a failed save (0) skips custom
            // fields, settlement relations and the reread.
            if (docId > 0)
            {
                // Runs before Read, while new positions still report Id 0, so their values go into
                // the cache and not straight to the repository.
                Save_CustomFields(document, docXmlDoc, posXmlDoc);
                // Uses docId because new positions are linked by document id and NodeId, not by a
                // position id.
                Save_AdvanceInvoiceSettlementForeignOrder(docId, docXml, posXml);
                // Reloads the document from storage so that new positions carry their database ids
                // when the cache is flushed.
                document.Read(docId);
                // Must follow Read: each cached entry resolves its position by XPath in the
                // reloaded document and saves under that position's id.
                SaveCustomFieldsValuesFromUnsavedCache(document);
            }

            return docId;
        }

        /// <summary>
        /// Saves only through the generator, with validation messages always on; custom fields,
        /// settlement links and the reread are not done here.
        /// </summary>
        public int Save_SaleDocumentBuffor(SaleDocument document) => SaveIoRec_SaleDocument(document, true);

        /// <summary>
        /// Saves only custom fields of an already stored document and returns document.Id; values
        /// of positions with Id 0 are cached and not flushed by this call.
        /// </summary>
        public int Save_SaleDocumentBufforCustomFields(SaleDocument document)
        {
            var docXmlDoc = dataMetadataService.GetDataMetadataXDoc("SaleDocument");
            var posXmlDoc = dataMetadataService.GetDataMetadataXDoc("SalePosition");
            return Save_CustomFields(document, docXmlDoc, posXmlDoc);
        }

        /// <summary>
        /// Gathers an Id and NodeId pair for each sale position and sends them with the whole
        /// document XML to the settlement positions repository. For example, a row with Id "0" and
        /// NodeId "7" becomes the pair (0, 7).
        /// </summary>
        private void Save_AdvanceInvoiceSettlementSaleDocument(XDocument docXml, XElement posXml)
        {
            var positions = new DataTable();
            positions.Columns.Add("Id", typeof(int));
            positions.Columns.Add("NodeId", typeof(int));

            //Wyszukać wszystkie SalePosition i wrzucić w tablice
            foreach (var row in posXml.Elements("SalePosition"))
            {
                // A row whose Id or NodeId text does not parse as an int is left out of the table
                // without an error.
                if (int.TryParse(row.Element("Id").Value, out int posId) &&
                    int.TryParse(row.Element("NodeId").Value, out int nodeId))
                {
                    var dataRow = positions.NewRow();
                    dataRow["Id"] = posId;
                    dataRow["NodeId"] = nodeId;
                    positions.Rows.Add(dataRow);
                }
            }

            // The full document XML is passed as a string next to the table, so the repository can
            // read document data that the two columns do not carry.
            advanceInvoiceSettlementPositionsRepository.UpdateAdvanceInvoiceSettlementPositions(docXml.ToString(), positions);
        }

        /// <summary>
        /// Returns the saved order id or 0; the advance invoice division is updated only after a
        /// successful save and a reread.
        /// </summary>
        public int Save_ForeignOrderDocument(ForeignOrderDocument document, ExecuteOperationArgs operationArgs,
            int nOptimization = 0)
        {
            var docId = SaveIoRec_ForeignOrderDocument(document, nOptimization);
            if (docId > 0)
            {
                // The request is created from the document as submitted together with
                // operationArgs; its position list is replaced below with the reloaded positions.
                var request = foreignOrderPositionDivisionService.CreateRequest(document, operationArgs);

                var docXmlDoc = dataMetadataService.GetDataMetadataXDoc("ForeignOrderDocument");
                var posXmlDoc = dataMetadataService.GetDataMetadataXDoc("ForeignOrderPosition");
                // As in the sale path, this runs before Read so that positions with Id 0 are
                // cached for the later flush.
                Save_CustomFields(document, docXmlDoc, posXmlDoc);
                document.Read(docId);

                // Taken after Read so that the division service gets positions with their saved
                // ids.
                request.ForeignOrderPositions = document.DocumentPositions.GetItems<ForeignOrderPosition>().ToList();
                foreignOrderPositionDivisionService.UpdateAdvanceInvoiceDivision(request);

                // Flushed after the division update; cached entries resolve their ids against the
                // document reread above.
                SaveCustomFieldsValuesFromUnsavedCache(document);
            }

            return docId;
        }

        /// <summary>
        /// Writes the custom field values of the document and of its changed positions, and returns
        /// document.Id whether or not they were saved. Nothing is done when the document id is 0 or
        /// less. Values of existing positions are saved directly; values of new positions are
        /// cached with a resolver that finds their id after the reread.
        /// </summary>
        protected int Save_CustomFields(BaseDocument document, XDocument docMetadataXDoc, XDocument posMetadataXDoc)
        {
            var documentId = document.Id.Value;
            if (documentId > 0)
            {
                try
                {
                    // A missing attribute throws NullReferenceException and a badly formed Guid
                    // throws FormatException; the catch below turns both into a warning.
                    var clasificationDocumentGuidString = docMetadataXDoc.Root.Attribute(CustomFieldsDefinitionIdName).Value;
                    var clasificationDocumentGuid = new Guid(clasificationDocumentGuidString);

                    var documentCf = ((MetadataDTOWrapper)document).GetCustomFieldsDefinitions();
                    var dicDocument = new Dictionary<string, object>();
                    foreach (var definition in documentCf)
                    {
                        // Read-only definitions are left out, so only editable values reach the
                        // repository.
                        if (!definition.IsReadOnly)
                        {
                            // Dictionary.Add throws on a repeated symbol, which ends the whole
                            // method through the catch below.
                            dicDocument.Add(definition.Symbol,
                                ((MetadataDTOWrapper)document).GetCustomFieldValueBySymbol(definition.Symbol,
                                    false));
                        }
                    }

                    additionalFieldsRepository.SaveDoucmentFieldsValues(clasificationDocumentGuid,
                        documentId, dicDocument);

                    var clasificationPositionGuidString = posMetadataXDoc.Root.Attribute(CustomFieldsDefinitionIdName).Value;
                    var clasificationPositionGuid = new Guid(clasificationPositionGuidString);

                    // Each position is cast from the wrapper, so its custom field definitions and
                    // XPath come from the same metadata wrapper API as the document.
                    foreach (BasePosition position in document.DocumentPositions.GetItems<BasePosition>())
                    {
                        // Positions whose modification status is null are skipped, so their stored
                        // custom field values are left unchanged.
                        if (((MetadataDTOWrapper)position).GetModificationStatus() != null)
                        {
                            var positionCF = ((MetadataDTOWrapper)position).GetCustomFieldsDefinitions();
                            var positionId = position.Id.Value;
                            var dicPosition = new Dictionary<string, object>();

                            foreach (var definition in positionCF)
                            {
                                if (!definition.IsReadOnly)
                                {
                                    dicPosition.Add(definition.Symbol,
                                        ((MetadataDTOWrapper)position).GetCustomFieldValueBySymbol(definition.Symbol,
                                            false));
                                }
                            }

                            // Id 0 means the position has no database record yet, so there is no
                            // record id to save under.
                            if (positionId == 0)
                            {
                                var customFieldCacheDefinition = new CustomFieldCacheDefinition
                                {
                                    ClasificationGuid = clasificationPositionGuid,
                                    XPath = ((MetadataDTOWrapper)position).XPath,
                                    Values = dicPosition
                                };
                                // The lambda captures the cache entry itself and reads its XPath
                                // when the cache is flushed, at which point the reloaded document
                                // holds the position's real id.
                                customFieldCacheDefinition.GetRecordId = baseDocument =>
                                    GetRecordIdByXPath(baseDocument, customFieldCacheDefinition.XPath);

                                customFieldsUnsavedValuesCache.Add(customFieldCacheDefinition);
                            }
                            else
                            {
                                // Existing positions are saved right away under their current id
                                // with the position classification Guid.
                                additionalFieldsRepository.SaveDoucmentFieldsValues(clasificationPositionGuid,
                                    positionId, dicPosition);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception stops processing of the remaining positions; values saved
                    // before it stay saved, and the method still returns documentId.
                    showMessage.ShowWarning(ex.Message);
                }
            }

            return documentId;
        }

        /// <summary>
        /// Creates the generator inside using so it is disposed after preparation and save. A null
        /// generator from the factory gives 0 without any message, and any exception is shown as a
        /// warning and also gives 0.
        /// </summary>
        private int SaveIoRec_SaleDocument(SaleDocument document, bool showValidationMessages, int nOptimization = 0)
        {
            var retValue = 0;
            try
            {
                using (var ioRecDocument = hmfSaleDocFactory.CreateNew())
                {
                    if (ioRecDocument != null)
                    {
                        var preparedDocObject = PrepareIoRecDoc_SaleDocument(ioRecDocument, document);
                        retValue = SaveIoRecDoc_SaleDocument(preparedDocObject, document, showValidationMessages, nOptimization);
                    }
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowWarning(ex.Message);
            }

            return retValue;
        }

        /// <summary>
        /// Same flow as the sale path, except that SaveIoRecDoc_ForeignOrderDocument always asks
        /// Edit to show validation messages.
        /// </summary>
        private int SaveIoRec_ForeignOrderDocument(ForeignOrderDocument document, int nOptimization)
        {
            var retValue = 0;
            try
            {
                using (var ioRecDocument = hmfOrderFactory.CreateNew())
                {
                    if (ioRecDocument != null)
                    {
                        var preparedDocObject = PrepareIoRecDoc_ForeignOrderDocument(ioRecDocument, document);
                        retValue = SaveIoRecDoc_ForeignOrderDocument(preparedDocObject, nOptimization);
                    }
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowWarning(ex.Message);
            }

            return retValue;
        }

        /// <summary>
        /// Every overload reaches the DateTime version; a null wrapper gives default(DateTime),
        /// which becomes an empty string.
        /// </summary>
        protected string ConvertDateToString(ISimpleTypeWrapper<DateTime> date)
        {
            return ConvertDateToString(date?.Value ?? default);
        }

        /// <summary>
        /// A null date becomes default(DateTime) and so an empty string.
        /// </summary>
        protected string ConvertDateToString(DateTime? date)
        {
            return ConvertDateToString(date.GetValueOrDefault());
        }

        /// <summary>
        /// Either a null wrapper or a null Value in it leads to an empty string.
        /// </summary>
        protected string ConvertDateToString(ISimpleTypeWrapper<DateTime?> date)
        {
            return ConvertDateToString(date?.Value ?? default);
        }

        /// <summary>
        /// default(DateTime) means no date and gives an empty string; any other value is written as
        /// a four-digit year, two-digit month and two-digit day joined by hyphens.
        /// </summary>
        protected string ConvertDateToString(DateTime date)
        {
            return date != default ? date.ToString("yyyy-MM-dd") : string.Empty;
        }

        /// <summary>
        /// Header part shared by sale and foreign order documents. Base fields are written first,
        /// then contractor sections and KSeF data, then price, VAT, currency, payment and register
        /// fields. The caller adds document-specific fields and positions after it.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecDoc_SaleBaseDocument(IHmfDocumentGenerator ioRecDocument,
            SaleBaseDocument document)
        {
            ioRecDocument = PrepareIoRecBaseDocument(ioRecDocument, document);
            ioRecDocument = PrepareIoRecDocumentTradeBaseDocumentContractorData(ioRecDocument, document);
            ioRecDocument = AddKsefInformation(ioRecDocument, document);

            ioRecDocument.SetField("typCeny", document.PriceTypeId.Value);
            ioRecDocument.SetField("rodzajCeny", document.PriceKind.Value);
            ioRecDocument.SetField("naliczanieVAT", document.CalculateVatMethod.Value);
            // A null currency wrapper gives an empty string and a null exchange rate wrapper gives
            // the default value of its type.
            ioRecDocument.SetField("waluta", document.Currency?.Value ?? string.Empty);
            ioRecDocument.SetField("kurs", document.ExchangeRate?.Value ?? default);
            ioRecDocument.SetField("dataRejestrVAT", ConvertDateToString(document.InRegisterDate));

            // terminPlatnosci is written only when a deadline exists, while the formaPl section
            // below always gets a termin field, empty when there is none.
            if (document.PaymentDeadline.Value.HasValue)
            {
                ioRecDocument.SetField("terminPlatnosci", ConvertDateToString(document.PaymentDeadline));
            }

            // The enum is written as its integer value.
            ioRecDocument.SetField("trybRozliczenia", (int)document.PublishInventoryDocumentMode.Value);
            ioRecDocument = PreparePayRegisterSection(ioRecDocument, document.PayRegistryId.Value);
            ioRecDocument = PreparePaymentFormSection(ioRecDocument, document.PaymentFormClientId.Value,
                document.PaymentDeadline.Value);

            // splitPayment is sent as the text "1" or "0", while procedura_SME is an int; a null
            // IsSmeProcedure counts as 0.
            ioRecDocument.SetField("splitPayment", document.SplitPayment.Value ? "1" : "0");
            ioRecDocument.SetField("procedura_SME", document.IsSmeProcedure.Value == true ? 1 : 0);

            // Set on every document built here, including both sale and foreign order documents.
            ioRecDocument.SetField("DocumentPreparedByMetadata", "1");

            return ioRecDocument;
        }

        /// <summary>
        /// Writes the payer into its own DaneKh section, the receiver fields straight into a DaneOd
        /// section, and the non-payer into its named section. The receiver and non-payer calls pass
        /// prepareInSection false, so their contractor fields, including zawszeEdytujKh, go into
        /// the outer sections opened here. Each of these sections also gets nazwaAdresu.
        /// </summary>
        protected IHmfDocumentGenerator PrepareIoRecDocumentTradeBaseDocumentContractorData(
            IHmfDocumentGenerator ioRecDocument, TradeBaseDocument document)
        {
            ioRecDocument = PrepareIORecBaseDocumentContractorData(ioRecDocument, document.ContractorData, document.ContractorId.Value);

            ioRecDocument.BeginSection("DaneOd");
            ioRecDocument = PrepareIORecBaseDocumentContractorData(ioRecDocument, document.ReceiverData, document.ReceiverId.Value,
                false);
            ioRecDocument.SetField("nazwaAdresu", document.ReceiverAddressName?.Value ?? string.Empty);
            ioRecDocument.EndSection();

            ioRecDocument.BeginSection("Dane kontrahenta innego niz platnik");
            ioRecDocument = PrepareIORecBaseDocumentContractorData(ioRecDocument, document.NonPayerContractorData,
                document.NonPayerContractorId.Value, false);
            ioRecDocument.SetField("nazwaAdresu", document.NonPayerContractorAddressName?.Value ?? string.Empty);
            ioRecDocument.EndSection();
            return ioRecDocument;
        }

        /// <summary>
        /// Builds a new list on each access, so callers cannot change the set of types seen by
        /// later calls.
        /// </summary>
        public List<DocumentTypeEnum> DocumentsWithoutSetPositions => new List<DocumentTypeEnum>()
        {
            DocumentTypeEnum.ofWZ,
            DocumentTypeEnum.ofZK,
            DocumentTypeEnum.ofFA,
            DocumentTypeEnum.retail
        };

        /// <summary>
        /// True only for a set position whose document type is in the list; a null list or a
        /// non-set position gives false.
        /// </summary>
        public bool IsDocumentWithoutSetPositions(List<DocumentTypeEnum> typeList, DocumentTypeEnum type, bool isSet)
        {
            return isSet && typeList != null && typeList.Contains(type);
        }


        /// <summary>
        /// Writes one deletion section (Usun = "1" and Id) for each id the repository returns for
        /// this document and base type; the ids of the positions being sent are passed to the
        /// repository call. The callers use it only in Full transfer mode, before any position
        /// sections.
        /// </summary>
        protected IHmfDocumentGenerator PrepareIoRecDoc_DeletePositions(IHmfDocumentGenerator ioRecDocument,
            BaseDocument document, IEnumerable<int> positionsIds)
        {
            var dbPositionIds = _tradePositionsRepository.GetPositionsIdsForDocumentExcluding(
                document.Id.Value,
                document.GetDocumentBaseTypeEnum(), positionsIds);
            foreach (var id in dbPositionIds)
            {
                ioRecDocument.BeginSection("Pozycja dokumentu");
                ioRecDocument.SetField("Usun", "1");
                ioRecDocument.SetField("Id", id);
                ioRecDocument.EndSection();
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Writes one position's fields inside a section the caller has already opened: base data
        /// and reservations, price type, set flag, prices, VAT, reverse charge, PKWiU and tax
        /// category. With PriceKind 1 the gross price and value are sent; any other PriceKind sends
        /// the net ones.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecDoc_SaleBasePosition(IHmfDocumentGenerator ioRecDocument,
            SaleBaseDocument document, SaleBasePositionLight position, VatRate vatRate)
        {
            ioRecDocument = PrepareIoRecBasePositionWithReservations(ioRecDocument, position);

            ioRecDocument.SetField("typCeny", position.PriceTypeId);

            if (IsDocumentWithoutSetPositions(DocumentsWithoutSetPositions, (DocumentTypeEnum)document.BaseType.Value,
                    position.IsSet))
            {
                // Written only for a set position on one of the types in
                // DocumentsWithoutSetPositions.
                ioRecDocument.SetField("KompletBezWyslanychPozycji", 1);
            }

            var isGross = (document.PriceKind.Value == 1);
            // The list price is written only when the position's price type id is 0.
            if (position.PriceTypeId == 0)
                ioRecDocument.SetField("cenaCennikowa", isGross ? position.PriceListPriceGross : position.PriceListPrice);
            ioRecDocument.SetField("cena", isGross ? position.PriceGross : position.Price);
            ioRecDocument.SetField("wartosc", isGross ? position.ValueGross : position.Value);
            // A null vatRate leaves out the stVAT section entirely.
            ioRecDocument = PrepareVatRateSection(ioRecDocument, vatRate);

            ioRecDocument.SetField("odwrotneObc", position.OO ? "1" : "0");
            ioRecDocument.SetField("PKWiU", position.CodePKWIU);

            // A null or zero tax category becomes EmptyValue; otherwise its number is sent as
            // text, so 5 becomes "5".
            ioRecDocument.SetField("katPodatkowa", position.TaxCategoryId.GetValueOrDefault() == 0 ? EmptyValue : position.TaxCategoryId.ToString());
            return ioRecDocument;
        }

        /// <summary>
        /// Builds the complete sale document: the shared header, then VAT register code, JPK_V7,
        /// PIT exchange rate, external platform and OSS fields, then positions. In Full mode,
        /// deletion sections for other stored positions come first. Each remaining position is
        /// written only when ShouldContinueDependingOnModificationStatus returns false.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecDoc_SaleDocument(IHmfDocumentGenerator ioRecDocument,
            SaleDocument document)
        {
            var ioRecDoc = PrepareIoRecDoc_SaleBaseDocument(ioRecDocument, document);

            // An unknown register id gives an empty rejestrVAT code instead of failing.
            var vatRegister = saleVatRegistersRepository.GetById(document.SaleRegister.Value);
            ioRecDoc.SetField("rejestrVAT", vatRegister?.Code ?? string.Empty);
            ioRecDoc = AddJpkV7Information(ioRecDoc, document);

            ioRecDoc.SetField("kursDoch", document.ExchangeRatePIT?.Value ?? default);
            
            ioRecDoc = AddExternalPlatformInformation(ioRecDoc, document);
            // The return value is not used because the method writes into the same generator
            // instance and returns it.
            PrepareIoRecSaleDocumentOssInforamtion(ioRecDoc, document);

            // The VAT rate is looked up only when a position's VatRateId differs from the previous
            // one; for example, ids 3, 3, 5 cause two lookups. Because the id starts at 0,
            // positions with VatRateId 0 before any other id keep a null rate and get no stVAT
            // section.
            int vatRateId = 0;
            VatRate vatRate = null;
            var positions = document.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props);
            if (document.GetDataTransferMode() == DataTransferMode.Full)
            {

                ioRecDoc = PrepareIoRecDoc_DeletePositions(ioRecDoc, document,
                    positions.Select(x => x.Id));
            }

            foreach (var position in positions)
            {
                // The modification status is read from the full SalePosition row behind the light
                // position object.
                var modificationStatus = ((MetadataDTOWrapper)position.GetXSourceRow<SalePosition>()).GetModificationStatus();
                // The method returns true when a position should be skipped, so the negation keeps
                // changed positions and sets with a changed child.
                if (!ShouldContinueDependingOnModificationStatus(position, positions, modificationStatus))
                {
                    ioRecDoc.BeginSection("Pozycja dokumentu");

                    // A deleted sale position sends only the settlement-removal flag and its Id,
                    // with no product, price or VAT fields, and no Usun field.
                    if (modificationStatus != null &&
                        modificationStatus == XmlElementChangeType.Deleted)//Dopisanie warunku usunięcia odsyła tylko zaliczki
                    {
                        ioRecDoc.SetField("UsunRozliczenieZaliczkiPozycjeDokumentuSprzedazy", "1");
                        ioRecDoc.SetField("Id", position.Id);
                    }
                    else
                    {
                        if (vatRateId != position.VatRateId)
                        {
                            vatRateId = position.VatRateId;
                            vatRate = vatRatesRepository.GetById(vatRateId);
                        }

                        ioRecDoc = PrepareIoRecDoc_SaleBasePosition(ioRecDoc, document, position, vatRate);

                        ioRecDoc.SetField("VATUE", position.VatUE ? "1" : "0");
                        ioRecDoc.SetField("eksportUslug", position.ServiceExport ? "1" : "0");
                        // Per-position VAT register, sent in addition to the document-level
                        // rejestrVAT written above.
                        ioRecDoc.SetField("rejestrVAT", position.VatRegister);
                        // An empty or null per-position JPK_V7 is sent as EmptyValue.
                        ioRecDoc.SetField("JPK_V7", string.IsNullOrEmpty(position.JPK_V7) ? EmptyValue : position.JPK_V7);
                        ioRecDoc.SetField("koszt", position.ServiceExpense);
                        // A null IsOssService counts as 0.
                        ioRecDoc.SetField("usluga_OSS", position.IsOssService == true ? 1 : 0);
                    }

                    ioRecDoc.EndSection();
                }
            }

            return ioRecDoc;
        }

        /// <summary>
        /// Builds a foreign order the same way as a sale document but without VAT register, JPK_V7,
        /// PIT rate, OSS and per-position VAT flags. Here a deleted position is sent as Usun = "1"
        /// with its Id.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecDoc_ForeignOrderDocument(IHmfDocumentGenerator ioRecDocument,
            ForeignOrderDocument document)
        {
            var ioRecDoc = PrepareIoRecDoc_SaleBaseDocument(ioRecDocument, document);
            ioRecDoc = AddExternalPlatformInformation(ioRecDoc, document);

            int vatRateId = 0;
            VatRate vatRate = null;
            var positions = document.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props);

            if (document.GetDataTransferMode() == DataTransferMode.Full)
            {
                ioRecDoc = PrepareIoRecDoc_DeletePositions(ioRecDoc, document,
                    positions.Select(x => x.Id));
            }

            foreach (var position in positions)
            {
                var modificationStatus = ((MetadataDTOWrapper)position
                    .GetXSourceRow<ForeignOrderPosition>()).GetModificationStatus();
                // Uses the same skip rule as the sale path.
                if (!ShouldContinueDependingOnModificationStatus(position, positions, modificationStatus))
                {
                    ioRecDoc.BeginSection("Pozycja dokumentu");

                    if (modificationStatus != null && modificationStatus == XmlElementChangeType.Deleted)
                    {
                        ioRecDoc.SetField("Usun", "1");
                        ioRecDoc.SetField("Id", position.Id);
                    }
                    else
                    {
                        // Same consecutive-id caching of the VAT rate as in the sale path.
                        if (vatRateId != position.VatRateId)
                        {
                            vatRateId = position.VatRateId;
                            vatRate = vatRatesRepository.GetById(vatRateId);
                        }

                        ioRecDoc = PrepareIoRecDoc_SaleBasePosition(ioRecDoc, document, position, vatRate);
                    }

                    ioRecDoc.EndSection();
                }
            }

            return ioRecDoc;
        }

        /// <summary>
        /// Returns true when the position should not be sent. A position with any modification
        /// status returns false and is sent. An unchanged non-set position returns true and is
        /// skipped. An unchanged set is sent only when some position whose ParentId equals its
        /// NodeId has a status; for example, set NodeId 10 with a changed child whose ParentId is
        /// 10 returns false.
        /// </summary>
        private bool ShouldContinueDependingOnModificationStatus(BasePositionLight position,
            IEnumerable<BasePositionLight> positions, XmlElementChangeType? modificationStatus)
        {
            if (modificationStatus != null)
            {
                return false;
            }

            if (position.IsSet)
            {
                // The children are taken from the same positions sequence passed by the caller;
                // the reverse loop order does not change the result, since any changed child
                // returns false.
                var children = positions.Where(x => x.ParentId == position.NodeId).ToList();
                for (var i = children.Count - 1; i >= 0; i--)
                {
                    if (((MetadataDTOWrapper)children[i].GetXSourceRow<SaleBasePosition>()).GetModificationStatus() !=
                        null)
                    {
                        return false;
                    }
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Lock description for a sale document, with 16 as the base id passed to DocumentLock.
        /// </summary>
        private Lock SaleDocumentLock(int documentId)
        {
                return DocumentLock(16, documentId);
         
        }

        /// <summary>
        /// Lock description for a foreign order, with 45 as the base id passed to DocumentLock.
        /// </summary>
        private Lock ForeignOrderDocumentLock(int documentId)
        {
            return DocumentLock(45, documentId);
        }


        /// <summary>
        /// Reads back the id that PrepareIoRecBaseDocument wrote into the generator. A non-zero id
        /// means an existing document: the matching exclusive lock is released and then Edit runs,
        /// where any non-zero result gives 0. Otherwise Create is called and its result is returned
        /// as the new id.
        /// </summary>
        private int SaveIoRecDoc_SaleDocument(IHmfDocumentGenerator ioRecDocument, SaleDocument saleDocument, bool showValidationMessages, int nOptimization = 0)
        {
            var docId = 0;
            // A value that does not parse leaves docId at 0, which leads to Create.
            int.TryParse((string)ioRecDocument.GetField("id"), out docId);
            if (docId != 0)
            {
                // The release is sent with a Lock built from the same resource id format and
                // exclusive mode, so it refers to this document's lock.
                lockService.Release(SaleDocumentLock(docId));
            }

            if (docId != 0)
            {
                if (ioRecDocument.Edit(showValidationMessages, nOptimization) != 0)
                {
                    return 0;
                }

                return docId;
            }

            return ioRecDocument.Create();
        }

        /// <summary>
        /// Same edit-or-create rule as the sale version, with the foreign order lock and validation
        /// messages always passed as true.
        /// </summary>
        private int SaveIoRecDoc_ForeignOrderDocument(IHmfDocumentGenerator ioRecDocument, int nOptimization)
        {
            var docId = 0;
            int.TryParse((string)ioRecDocument.GetField("id"), out docId);
            if (docId != 0)
            {
                lockService.Release(ForeignOrderDocumentLock(docId));
            }

            if (docId != 0)
            {
                if (ioRecDocument.Edit(true, nOptimization) != 0)
                {
                    return 0;
                }

                return docId;
            }

            return ioRecDocument.Create();
        }

        /// <summary>
        /// Records links between sale positions and foreign order positions, only for documents
        /// whose BaseType is ofFA or ofWZ. For each SalePosition with a parsed Id and a parsed ZpId
        /// in its first RelationsZp/RelationZp element, a new position (Id 0) is added by document
        /// id and NodeId and an existing one is updated by its own id. Exceptions end the scan and
        /// are shown as a warning.
        /// </summary>
        private void Save_AdvanceInvoiceSettlementForeignOrder(int docId, XDocument docXml, XElement posXml)
        {
            try
            {
                // A BaseType that does not parse as a short ends the method without doing
                // anything.
                if (!short.TryParse(docXml.Root.Element("BaseType").Value, out var baseType))
                {
                    return;
                }

                var baseTypeEnum = (DocumentTypeEnum)baseType;
                if (baseTypeEnum != DocumentTypeEnum.ofFA && baseTypeEnum != DocumentTypeEnum.ofWZ)
                {
                    return;
                }

                foreach (var row in posXml.Elements("SalePosition"))
                {
                    if (int.TryParse(row.Element("Id").Value, out int posId))
                    {
                        var relationsNode = row.Element("RelationsZp");
                        if (relationsNode != null)
                        {
                            // Only the first RelationZp element under RelationsZp is read.
                            var relationNode = relationsNode.Element("RelationZp");
                            if (relationNode != null)
                            {
                                // A missing ZpId element gives a null string, TryParse returns
                                // false, and the row is skipped.
                                if (int.TryParse(relationNode.Element("ZpId")?.Value, out int foreignOrderPosId))
                                {
                                    if (posId == 0)
                                    {
                                        // For a new position, the link is keyed by NodeId because
                                        // the position has no database id yet; a NodeId that does
                                        // not parse skips the row.
                                        if (int.TryParse(row.Element("NodeId").Value, out int nodeId))
                                        {
                                            relationsRepository.AddAdvanceInvoiceSettlementForeignOrder(docId, nodeId, foreignOrderPosId);
                                        }
                                    }
                                    else
                                    {
                                        relationsRepository.UpdateAdvanceInvoiceSettlementForeignOrder(posId, foreignOrderPosId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowWarning(ex.Message);
            }
        }

        /// <summary>
        /// When the OSS procedure is off, all three fields are 0; when it is on, the country ids
        /// are sent, with 0 for a null wrapper.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecSaleDocumentOssInforamtion(IHmfDocumentGenerator ioRecDocument, SaleDocument document)
        {
            var isOss = document.IsOssProcedure.Value;
            ioRecDocument.SetField("krajDostawy_OSS", isOss ? document.OssDeliveryCountryId?.Value ?? 0 : 0);
            ioRecDocument.SetField("krajWysylki_OSS", isOss ? document.OssShippingCountryId?.Value ?? 0 : 0);
            ioRecDocument.SetField("procedura_OSS", isOss ? 1 : 0);
            return ioRecDocument;
        }

        /// <summary>
        /// The resource id is "1", the base id and the document id separated by spaces; for example
        /// base 16 and document 250 give "1 16 250".
        /// </summary>
        protected Lock DocumentLock(int baseId, int documentId)
        {
            var id = string.Format("1 {0} {1}", baseId, documentId);
            return new Lock { ResourceId = id, LockMode = LockMode.Exclusive };
        }

        /// <summary>
        /// Writes the header fields shared by every document type. The id field written first is
        /// the one the SaveIoRecDoc methods read back to choose between Edit and Create.
        /// </summary>
        protected IHmfDocumentGenerator PrepareIoRecBaseDocument(IHmfDocumentGenerator ioRecDocument, BaseDocument document)
        {
            ioRecDocument.SetField("id", document.Id.Value);
            // An unknown department id gives an empty dzial.
            var department = departmentRepository.GetById(document.DepartmentId.Value);
            ioRecDocument.SetField("dzial", department?.Shortcut ?? string.Empty);
            ioRecDocument.SetField("typDk", document.DocumentTypeShortcut.Value);
            ioRecDocument.SetField("seria", document.DocumentNumerationShortcut.Value);
            // Kind and catalog are sent as sub-sections that each hold only an id field.
            ioRecDocument.BeginSection("rodzaj");
            ioRecDocument.SetField("id", document.KindId.Value);
            ioRecDocument.EndSection();
            ioRecDocument.BeginSection("katalog");
            ioRecDocument.SetField("id", document.CatalogId.Value);
            ioRecDocument.EndSection();
            ioRecDocument.SetField("znacznik", document.Marker.Value);
            // The number is sent only when it is not null, and the series number only when it is
            // not 0; otherwise these fields are not written.
            if (document.DocumentNumber.Value != null)
                ioRecDocument.SetField("kod", document.DocumentNumber.Value);

            if (document.SeriesNo.Value != 0)
                ioRecDocument.SetField("numerWSerii", document.SeriesNo.Value);

            ioRecDocument.SetField("opis", document.Description?.Value ?? string.Empty);
            // An empty or null accounting pattern is sent as EmptyValue.
            ioRecDocument.SetField("schematKs",
                string.IsNullOrEmpty(document.AccountingPattern?.Value) ? EmptyValue : document.AccountingPattern?.Value);

            ioRecDocument.SetField("rezerwacja", document.ReservationType.Value);

            ioRecDocument.SetField("dataWystawienia", ConvertDateToString(document.IssueDate));
            ioRecDocument.SetField("dataSprzedazy", ConvertDateToString(document.OperationDate));
            ioRecDocument.SetField("odebranyPrzez", document.RecipientPerson?.Value ?? string.Empty);
            return ioRecDocument;
        }

        /// <summary>
        /// Combines PrepareIoRecBaseDocument with the payer contractor section only, without the
        /// receiver and non-payer sections that PrepareIoRecDocumentTradeBaseDocumentContractorData
        /// writes.
        /// </summary>
        [Obsolete("Użyj PrepareIoRecBaseDocument i PrepareIoRecDocumentTradeBaseDocumentContractorData")]
        protected IHmfDocumentGenerator PrepareIoRecBaseDocumentWithContractorData(IHmfDocumentGenerator ioRecDocument, BaseDocument document)
        {
            ioRecDocument = PrepareIoRecBaseDocument(ioRecDocument, document);

            return PrepareIORecBaseDocumentContractorData(ioRecDocument, document);
        }

        /// <summary>
        /// Takes the payer data and ContractorId from the document and passes them to the main
        /// contractor overload.
        /// </summary>
        protected virtual IHmfDocumentGenerator PrepareIORecBaseDocumentContractorData(IHmfDocumentGenerator ioRecDocument, BaseDocument baseDocument, bool prepareInSection = true)
        {
            return PrepareIORecBaseDocumentContractorData(ioRecDocument, baseDocument.ContractorData, baseDocument.ContractorId.Value, prepareInSection);
        }

        /// <summary>
        /// Writes contractor identity and address fields, in a section named sectionName (DaneKh by
        /// default) when prepareInSection is true, or into the current section otherwise.
        /// zawszeEdytujKh = 1 is written before the optional section opens. A null
        /// documentContractorData gives EmptyValue for the name and empty strings for the other
        /// fields.
        /// </summary>
        protected virtual IHmfDocumentGenerator PrepareIORecBaseDocumentContractorData(IHmfDocumentGenerator ioRecDocument,
            DocumentContractorData documentContractorData, int? contractorId = null, bool prepareInSection = true,
            string sectionName = "DaneKh")
        {
            ioRecDocument.SetField("zawszeEdytujKh", 1);
            if (prepareInSection)
            {
                ioRecDocument.BeginSection(sectionName);
            }
            // KhKod is written only when an id is given; an unknown contractor or a null
            // repository sends EmptyValue.
            if(contractorId.HasValue)
            {
                var contractor = this.contractorsRepository?.GetContractor(contractorId.Value);
                ioRecDocument.SetField("KhKod", contractor?.Shortcut ?? EmptyValue);
            }
            ioRecDocument.SetField("khNazwa", documentContractorData?.Name.Value ?? EmptyValue);
            ioRecDocument.SetField("khNip", documentContractorData?.NIP.Value ?? string.Empty);
            ioRecDocument.SetField("KhUlica", documentContractorData?.Address.Street.Value ?? string.Empty);
            ioRecDocument.SetField("KhDomu", documentContractorData?.Address.HouseNo.Value ?? string.Empty);
            ioRecDocument.SetField("KhLokal", documentContractorData?.Address.ApartmentNo.Value ?? string.Empty);
            ioRecDocument.SetField("KhKodPocz", documentContractorData?.Address.PostalCode.Value ?? string.Empty);
            ioRecDocument.SetField("KhMiasto", documentContractorData?.Address.Place.Value ?? string.Empty);
            // khKraj receives the country's display text, while the kraj sub-section below gets
            // its symbol.
            ioRecDocument.SetField("khKraj", documentContractorData?.Address.Country.DisplayValue ?? string.Empty);

            // The kraj sub-section is added only when the country symbol is not empty.
            if (!string.IsNullOrEmpty(documentContractorData?.Address.Country.Value))
            {
                ioRecDocument.BeginSection("kraj");
                ioRecDocument.SetField("symbol", documentContractorData?.Address.Country.Value ?? string.Empty);
                ioRecDocument.EndSection();
            }

            if (prepareInSection)
            {
                ioRecDocument.EndSection();
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Writes the product-independent fields of one position. id is left out for new positions
        /// (Id 0), and kod is written only when the product has a non-empty shortcut. dodajJako is
        /// 2 for a set and 1 for an element of a set. A foreign order element of a set with
        /// ProductId 0 also gets forceUpdate = 1.
        /// </summary>
        protected IHmfDocumentGenerator PrepareIoRecBasePositions(IHmfDocumentGenerator ioRecDocument, BasePositionLight position)
        {
            if (position.Id != 0)
            {
                ioRecDocument.SetField("id", position.Id);
            }

            ioRecDocument.SetField("LpNew", position.UserOrdinalNumber);
            string productShortcut = productRepository.GetProduct(position.ProductId)?.Shortcut;
            if (!string.IsNullOrEmpty(productShortcut))
            {
                ioRecDocument.SetField("kod", productShortcut);
            }

            ioRecDocument.BeginSection("Nazwa_Dl");
            ioRecDocument.SetField("opis", position.Description);
            ioRecDocument.EndSection();
            ioRecDocument.SetField("jednostkaMiary", position.UnitOfMeasurement);
            ioRecDocument.SetField("ilosc", position.Quantity);

            if (position.IsSet)
            {
                ioRecDocument.SetField("dodajJako", 2);
            }

            if (position.IsElementOfSet)
            {
                ioRecDocument.SetField("dodajJako", 1);
                if (position is ForeignOrderPositionLight
                    && position.ProductId == 0)
                {
                    ioRecDocument.SetField("forceUpdate", 1);
                }
            }

            ioRecDocument.SetField("rezerwacja", position.ReservationType);
            // An empty position accounting pattern is sent as EmptyValue, as for the document
            // header.
            ioRecDocument.SetField("schematKs", string.IsNullOrEmpty(position.AccountingPattern) ? EmptyValue : position.AccountingPattern);

            return ioRecDocument;
        }

        /// <summary>
        /// Adds reservation sections after the base position fields. Reservation type 1 writes one
        /// quantity reservation section per reservation with a positive reserved quantity. Type 2
        /// writes one Dostawa section per positive delivery reservation. Any other type writes no
        /// reservation data.
        /// </summary>
        protected IHmfDocumentGenerator PrepareIoRecBasePositionWithReservations(IHmfDocumentGenerator ioRecDocument, BasePositionLight position)
        {
            ioRecDocument = PrepareIoRecBasePositions(ioRecDocument, position);
            if (position.ReservationType == 1)
            {
                // The reservations are read from the full BasePosition row behind the light
                // position, and zero or negative quantities are left out.
                var reservationItems = position.GetXSourceRow<BasePosition>()
                    .Reservations.GetItems<Reservation>().Where(x =>
                        x.ReservedQuantity.Value > 0);
                var itemCount = reservationItems.Count();
                if (itemCount > 0)
                {
                    foreach (var item in reservationItems)
                    {
                        ioRecDocument.BeginSection("Rezerwacja ilosciowa");
                        ioRecDocument.SetField("id_magazynu", item.InventoryId.Value);
                        ioRecDocument.SetField("ilosc", item.ReservedQuantity.Value);
                        ioRecDocument.EndSection();
                    }
                }
            }

            if (position.ReservationType == 2)
            {
                var reservationItems = position.GetXSourceRow<BasePosition>()
                    .ReservationsDelivery.GetItems<ReservationDelivery>().Where(x => x.ReservedQuantity.Value > 0);
                var itemCount = reservationItems.Count();
                if (itemCount > 0)
                {
                    foreach (var item in reservationItems)
                    {
                        // Only the delivery id, inventory id and quantity are passed, so the name,
                        // operation code and origin country fields are not written.
                        AddDeliverySection(ioRecDocument, item.Delivery.Id.Value, item.Delivery.InventoryId.Value, item.ReservedQuantity.Value);
                    }
                }
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Writes one Dostawa section. Each argument is written only when it has a value or is a
        /// non-empty string, so a call with no arguments writes an empty section.
        /// </summary>
        protected IHmfDocumentGenerator AddDeliverySection(
            IHmfDocumentGenerator ioRecDocument,
            int? deliveryId = null,
            int? inventoryId = null,
            decimal? quantity = null,
            string deliveryName = null,
            string operationName = null,
            string originCountry = null)
        {
            ioRecDocument.BeginSection("Dostawa");

            if (deliveryId.HasValue)
            {
                ioRecDocument.SetField("id_dostawy", deliveryId.Value);
            }

            if (inventoryId.HasValue)
            {
                ioRecDocument.SetField("id_magazynu", inventoryId.Value);
            }

            if (quantity.HasValue)
            {
                ioRecDocument.SetField("ilosc", quantity.Value);
            }

            if (!string.IsNullOrEmpty(deliveryName))
            {
                ioRecDocument.SetField("nazwa_dostawy", deliveryName);
            }

            if (!string.IsNullOrEmpty(operationName))
            {
                ioRecDocument.SetField("kod_operacji", operationName);
            }

            if (!string.IsNullOrEmpty(originCountry))
            {
                ioRecDocument.SetField("kraj_pochodzenia", originCountry);
            }

            ioRecDocument.EndSection();

            return ioRecDocument;
        }

        /// <summary>
        /// Saves each cached entry under the record id its resolver finds in the given document,
        /// then empties the cache. A position the XPath cannot resolve to a BasePosition is saved
        /// under id 0.
        /// </summary>
        protected void SaveCustomFieldsValuesFromUnsavedCache(BaseDocument baseDocument)
        {
            foreach (var customFields in customFieldsUnsavedValuesCache)
            {
                additionalFieldsRepository.SaveDoucmentFieldsValues(customFields.ClasificationGuid,
                    customFields.GetRecordId(baseDocument), customFields.Values);
            }

            customFieldsUnsavedValuesCache.Clear();
        }

        /// <summary>
        /// One deferred set of position custom field values: the position's XPath, the
        /// classification Guid, the values by symbol, and a resolver that returns the record id
        /// from a document.
        /// </summary>
        protected class CustomFieldCacheDefinition
        {
            public string XPath { get; set; }

            public Guid ClasificationGuid { get; set; }

            public Dictionary<string, object> Values { get; set; }

            public Func<BaseDocument, int> GetRecordId { get; set; }
        }

        /// <summary>
        /// Looks up the XPath in the document and returns the Id of a BasePosition found there; a
        /// null result or any other type gives 0.
        /// </summary>
        protected virtual int GetRecordIdByXPath(BaseDocument baseDocument, string xPath)
        {
            var position = baseDocument.GetFieldByPath(xPath);
            if (position != null)
            {
                if (position is BasePosition basePosition)
                {
                    return basePosition.Id.Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks up the rate by id and passes it to the overload below; an unknown id gives a null
        /// rate and so no stVAT section.
        /// </summary>
        protected virtual IHmfDocumentGenerator PrepareVatRateSection(IHmfDocumentGenerator ioRecDocument, int vatRateId)
        {
            var vatRate = vatRatesRepository.GetById(vatRateId);
            return PrepareVatRateSection(ioRecDocument, vatRate);
        }

        /// <summary>
        /// Writes the stVAT section with the rate type as an int and the rate value as a decimal,
        /// and writes nothing for a null rate.
        /// </summary>
        protected virtual IHmfDocumentGenerator PrepareVatRateSection(IHmfDocumentGenerator ioRecDocument, VatRate vatRate)
        {
            if (vatRate != null)
            {
                ioRecDocument.BeginSection("stVAT");
                ioRecDocument.SetField("typ", (int)vatRate.Type);
                ioRecDocument.SetField("wartosc", (decimal)vatRate.Value);
                ioRecDocument.EndSection();
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Loads every cash registry and picks the one with the matching id. The rejestr section is
        /// always written, with an empty code when no registry matches.
        /// </summary>
        protected virtual IHmfDocumentGenerator PreparePayRegisterSection(IHmfDocumentGenerator ioRecDocument, int payRegistryId)
        {
            var cashRegistry = cashRegistryRepository.GetAll().FirstOrDefault(x => x.Id == payRegistryId);
            ioRecDocument.BeginSection("rejestr");
            ioRecDocument.SetField("kod", cashRegistry?.Code ?? string.Empty);
            ioRecDocument.EndSection();
            return ioRecDocument;
        }

        /// <summary>
        /// The formaPl section always carries the form id as klient, its name or an empty string
        /// when unknown, and the deadline as a date string or an empty string.
        /// </summary>
        protected virtual IHmfDocumentGenerator PreparePaymentFormSection(IHmfDocumentGenerator ioRecDocument, int paymentFormId, DateTime? paymentDeadline)
        {
            var paymentForm = paymentFormsRepository.GetById(paymentFormId);
            ioRecDocument.BeginSection("formaPl");
            ioRecDocument.SetField("klient", paymentFormId);
            ioRecDocument.SetField("nazwa", paymentForm?.Name ?? string.Empty);
            ioRecDocument.SetField("termin", ConvertDateToString(paymentDeadline));
            ioRecDocument.EndSection();
            return ioRecDocument;
        }

        /// <summary>
        /// A null KSeF status wrapper gives the default value, a null number gives an empty string,
        /// and a missing date gives an empty string through ConvertDateToString.
        /// </summary>
        protected virtual IHmfDocumentGenerator AddKsefInformation(IHmfDocumentGenerator ioRecDocument, TradeBaseDocument tradeBaseDocument)
        {
            ioRecDocument.SetField("statusKsef", tradeBaseDocument.StatusKsef?.Value ?? default);
            ioRecDocument.SetField("numberKsef", tradeBaseDocument.NumberKsef.Value ?? string.Empty);
            ioRecDocument.SetField("dataWystawieniaKsef", ConvertDateToString(tradeBaseDocument.DataWystawieniaKsef));
            return ioRecDocument;
        }

        protected virtual IHmfDocumentGenerator AddJpkV7Information(IHmfDocumentGenerator ioRecDocument, TradeBaseDocument tradeBaseDocument)
        {
            // An empty or null document-level JPK_V7 is sent as EmptyValue, as is done for
            // positions.
            ioRecDocument.SetField("jpk_v7", string.IsNullOrEmpty(tradeBaseDocument.JPK_V7.Value) ? EmptyValue : tradeBaseDocument.JPK_V7.Value);
            return ioRecDocument;
        }

        /// <summary>
        /// A null external id gives the default value of its type, and a null second external id
        /// gives an empty string.
        /// </summary>
        protected virtual IHmfDocumentGenerator AddExternalPlatformInformation(IHmfDocumentGenerator ioRecDocument, TradeBaseDocument tradeBaseDocument)
        {
            ioRecDocument.SetField("typeExternal", tradeBaseDocument.TypeExternal.Value);
            ioRecDocument.SetField("idExternal", tradeBaseDocument.IdExternal.Value ?? default);
            ioRecDocument.SetField("id2External", tradeBaseDocument.Id2External.Value ?? string.Empty);
            return ioRecDocument;
        }
    }
}
