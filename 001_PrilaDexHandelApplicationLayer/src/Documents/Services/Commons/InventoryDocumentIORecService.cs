/*
 * Saves an inventory document through a document generator obtained from an inventory-document
 * factory, then stores its custom field values. SaveInventoryDocument drives the flow:
 * PrepareIORecDocument fills header fields, the VAT register code, dates and a contractor section,
 * then writes one section per changed position. Positions are dispatched by document kind into
 * deliveries, releases or reservations, with corrected positions handled separately. After a
 * successful edit, document, position and delivery custom fields are saved. Values for deliveries
 * that have no id yet are cached by XPath and written once the saved document has been read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;

using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.Dal.Repositories;
using PrilaDex.Handel.Interfaces.DataPersistence;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.LockService.Interfaces;
using DbContractors = PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using DbProducts = PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using DbMetadataRepositories = PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using Delivery = PrilaDex.Handel.Interfaces.Metadata.DTO.Delivery;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Inventory-specific saving on top of IORecService, which supplies the shared header, position
    /// and custom-field helpers plus the unsaved-values cache.
    /// </summary>
    public class InventoryDocumentIORecService : IORecService, IInventoryDocumentIORecService
    {
        #region Fields

        /// <summary>
        /// Creates the generator that each SaveInventoryDocument call fills and disposes.
        /// </summary>
        private readonly IHmfInventoryDocumentFactory hmfInventoryDocumentFactory;
        /// <summary>
        /// Used to turn the document's register id into the register code sent as "rejestrVAT".
        /// </summary>
        private readonly IInventoryRegistersRepository inventoryRegisterRepository;
        /// <summary>
        /// Resolves a delivery's CountryId into the country shortcut written into delivery
        /// sections.
        /// </summary>
        private readonly DbContractors.ICountryRepository countryRepository;

        #endregion

        #region Constructor
        /// <summary>
        /// Most dependencies go straight to the base class; the inventory generator factory,
        /// register repository and country repository are kept here for the inventory-specific
        /// steps.
        /// </summary>
        public InventoryDocumentIORecService(IAdditionalFieldsRepository additionalFieldsRepository, DbContractors.ICashRegistryRepository cashRegistryRepository, PrilaDex.Subjects.Interfaces.Contractors.Repositories.IContractorsRepository contractorsRepository, DbMetadataRepositories.ICustomFieldsService customFieldsService, IDepartmentRepository departmentRepository, IHmfSaleDocFactory hmfSaleDocFactory, IHmfOrderFactory hmfOrderFactory, ILockService lockService, DbContractors.IPaymentFormRepository paymentFormsRepository, DbMetadataRepositories.IProductRepository productRepository, SaleVatRegistersRepository saleVatRegistersRepository, IShowMessage showMessage, DbProducts.IVatRatesRepository vatRatesRepository, DbMetadataRepositories.IAdvanceInvoiceSettlementForeignOrderRepository relationsRepository, DbMetadataRepositories.IAdvanceInvoiceSettlementPositionsRepository advanceInvoiceSettlementPositionsRepository, IForeignOrderPositionDivisionService foreignOrderPositionDivisionService, IMetadataDTOFactory metadataDTOFactory, IDataMetadataService dataMetadataService, IHmfInventoryDocumentFactory hmfInventoryDocumentFactory,
            IInventoryRegistersRepository inventoryRegisterRepository,
            DbContractors.ICountryRepository countryRepository,
            ITradePositionsRepository tradePositionsRepository)
            : base(additionalFieldsRepository, cashRegistryRepository, contractorsRepository, customFieldsService, departmentRepository, hmfSaleDocFactory, hmfOrderFactory, lockService, paymentFormsRepository, productRepository, saleVatRegistersRepository, showMessage, vatRatesRepository, relationsRepository, advanceInvoiceSettlementPositionsRepository, foreignOrderPositionDivisionService, dataMetadataService, tradePositionsRepository)
        {
            this.hmfInventoryDocumentFactory = hmfInventoryDocumentFactory;
            this.inventoryRegisterRepository = inventoryRegisterRepository;
            this.countryRepository = countryRepository;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the saved document id, or 0 when no generator is available, the document has no
        /// id, the edit fails or an exception occurs. nOptimization is passed unchanged to the
        /// generator's Edit call.
        /// </summary>
        public int SaveInventoryDocument(InventoryDocument inventoryDocument, int nOptimization = 0)
        {
            // The generator is disposed in the finally block; with no generator the method returns
            // before any disposal is needed.
            IHmfDocumentGenerator ioRecDocument = hmfInventoryDocumentFactory.CreateNew();
            if (ioRecDocument == null)
            {
                return 0;
            }

            try
            {
                ioRecDocument = PrepareIORecDocument(ioRecDocument, inventoryDocument);
                if (ioRecDocument != null)
                {
                    // The id comes back from the generator's "id" field as a string; a missing or
                    // non-numeric value leaves result at 0, so the method falls through to return
                    // 0.
                    int.TryParse((string)ioRecDocument.GetField("id"), out int result);
                    if (result != 0)
                    {
                        // The document's lock is released before the generator edits the document.
                        lockService.Release(DocumentLock(33, result));
                        // Inside this branch result is non-zero, so Edit runs; an Edit return of 0
                        // keeps the id as the result, and any other return value makes it 0.
                        result = result == 0 ? ioRecDocument.Create() : ioRecDocument.Edit(true, nOptimization) == 0 ? result : 0;
                        if (result > 0)
                        {
                            // Custom field metadata for the document and its positions is loaded
                            // by name and passed to the base save routine.
                            XDocument customFieldsMetadataXDocument = dataMetadataService.GetDataMetadataXDoc("InventoryDocument");
                            XDocument customFieldsPositionsMetadataXDocument = dataMetadataService.GetDataMetadataXDoc("InventoryPosition");
                            Save_CustomFields(inventoryDocument, customFieldsMetadataXDocument, customFieldsPositionsMetadataXDocument);
                            SaveDelivieresCustomFields(inventoryDocument);
                            // Reading the saved document back comes before flushing the cache, so
                            // cached delivery entries, which carry an XPath instead of an id, can
                            // be resolved against the stored data.
                            inventoryDocument.Read(result);
                            SaveCustomFieldsValuesFromUnsavedCache(inventoryDocument);
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while preparing or saving is shown as a warning and turns into a
                // return value of 0.
                showMessage.ShowWarning(ex.Message);
            }
            finally
            {
                ioRecDocument.Dispose();
            }

            return 0;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Order matters: base header fields, reservation type, register, dates and contractor data
        /// are set first, and position sections follow.
        /// </summary>
        private IHmfDocumentGenerator PrepareIORecDocument(IHmfDocumentGenerator ioRecDocument, InventoryDocument inventoryDocument)
        {
            ioRecDocument = PrepareIoRecBaseDocument(ioRecDocument, inventoryDocument);

            ioRecDocument.SetField("rezerwacja", inventoryDocument.ReservationType.Value);
            ioRecDocument = PerpareIORecDocumentInventoryRegister(ioRecDocument, inventoryDocument);

            ioRecDocument.SetField("dataOperacji", ConvertDateToString(inventoryDocument.OperationDate));
            ioRecDocument.SetField("termin", ConvertDateToString(inventoryDocument.Deadline));

            ioRecDocument = PrepareIORecBaseDocumentContractorData(ioRecDocument, inventoryDocument);

            var positions = inventoryDocument.DocumentPositions.GetItems<InventoryPositionLight>(InventoryPositionLight.Props);

            // In full-transfer mode the ids of all current positions go to the base delete helper
            // before the position sections are written.
            if (inventoryDocument.GetDataTransferMode() == DataTransferMode.All)
            {
                ioRecDocument = PrepareIoRecDoc_DeletePositions(ioRecDocument, inventoryDocument, positions.Select(x => x.Id));
            }

            foreach (var position in positions)
            {
                // Positions with no modification status are unchanged and get no section at all.
                XmlElementChangeType? type = position.GetXSourceRow<InventoryPosition>().GetModificationStatus();

                if (type is not null)
                {
                    ioRecDocument.BeginSection("Pozycja dokumentu");

                    if (type == XmlElementChangeType.Delete)
                    {
                        // A deleted position needs only the delete flag and its id.
                        ioRecDocument.SetField("Usun", "1");
                        ioRecDocument.SetField("Id", position.Id);
                    }
                    else
                    {
                        ioRecDocument = PrepareIoRecInventoryPosition(ioRecDocument, inventoryDocument, position);
                        ioRecDocument.SetField("ilosc_ewid", position.EvidenceQuantity);
                        ioRecDocument.SetField("wartoscZatwierdzona", position.IsApprovedProductValue ? "1" : "0");
                        // Corrected positions do not send a delivery name.
                        if (!position.IsCorrectedPosition)
                        {
                            ioRecDocument.SetField("nazwaDostawy", position.DeliveryName);
                        }
                        ioRecDocument.SetField("idPozHandl", position.TradePositionId);
                    }

                    ioRecDocument.EndSection();
                }
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Document kind picks the position format. A non-release document writes deliveries, an
        /// issued release writes release deliveries, and an unissued release writes reservations.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecInventoryPosition(IHmfDocumentGenerator ioRecDocument, InventoryDocument inventoryDocument, InventoryPositionLight position)
        {
            if (!inventoryDocument.IsRelease.Value)
            {
                return PrepareIoRecBasePositionWithDeliveries(ioRecDocument, position);
            }

            if (inventoryDocument.IsIssued.Value)
            {
                return PrepareIoRecBasePositionWithReleases(ioRecDocument, position);
            }

            return PrepareIoRecBasePositionWithReservations(ioRecDocument, position);
        }

        /// <summary>
        /// Corrected positions stop after their reduced field set. Other positions get one delivery
        /// section per release row with a positive quantity, carrying the delivery id, the
        /// delivery's InventoryId and the released quantity.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecBasePositionWithReleases(IHmfDocumentGenerator ioRecDocument, InventoryPositionLight position)
        {
            ioRecDocument = PrepareIoRecInventoryPositions(ioRecDocument, position);

            if (position.IsCorrectedPosition)
            {
                return ioRecDocument;
            }
            // Rows with quantity 0 or below are filtered out, so a release of 5 split as 3, 0 and
            // 2 produces two sections.
            IEnumerable<ReleaseDelivery> releaseDeliveryCollection = position.GetXSourceRow<InventoryPosition>().ReleasesDelivery.GetItems<ReleaseDelivery>().Where(x => x.Quantity.Value > 0M);

            if (releaseDeliveryCollection.Count() > 0)
            {
                foreach (var releaseDelivery in releaseDeliveryCollection)
                {
                    ioRecDocument = AddDeliverySection(
                        ioRecDocument,
                        releaseDelivery.Delivery.Id.Value,
                        releaseDelivery.Delivery.InventoryId.Value,
                        releaseDelivery.Quantity.Value);
                }
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Writes the price and one section per delivery for non-corrected positions. The action
        /// word depends on the delivery's change status.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecBasePositionWithDeliveries(IHmfDocumentGenerator ioRecDocument, InventoryPositionLight position)
        {
            ioRecDocument = PrepareIoRecInventoryPositions(ioRecDocument, position);

            if (position.IsCorrectedPosition)
            {
                return ioRecDocument;
            }

            ioRecDocument.SetField("cena", position.Price);

            var tmpPosition = position.GetXSourceRow<InventoryPosition>();

            foreach (var deliveryItem in tmpPosition.Deliveries.GetItems<Delivery>())
            {
                XmlElementChangeType? status = deliveryItem.GetModificationStatus();
                // A delivery with no status of its own takes its position's status. A delivery
                // under a newly added position is therefore sent as "Dodaj" even if the delivery
                // itself is unmarked.
                XmlElementChangeType? deliveryStatus = status ?? tmpPosition.GetModificationStatus();
                // The country is looked up only when CountryId holds a value; otherwise the
                // shortcut is sent as null.
                var country = deliveryItem.CountryId.Value is not null ? countryRepository.GetById(deliveryItem.CountryId.Value.Value) : null;

                if (deliveryStatus is not null)
                {
                    switch (deliveryStatus.Value)
                    {
                        case XmlElementChangeType.New:
                            // New deliveries carry no id, only quantity, name and country.
                            AddDeliverySection(ioRecDocument, null, null, deliveryItem.DeliveredQuantity.Value, deliveryItem.Name.Value, "Dodaj", country?.Shortcut);
                            break;
                        case XmlElementChangeType.Delete:
                            // Removal sends only the delivery id.
                            AddDeliverySection(ioRecDocument, deliveryItem.Id.Value, null, null, null, "Usun");
                            break;
                        default:
                            AddDeliverySection(ioRecDocument, deliveryItem.Id.Value, null, deliveryItem.DeliveredQuantity.Value, deliveryItem.Name.Value, "Zapisz", country?.Shortcut);
                            break;
                    }
                }
                else
                {
                    // With no status at either level, the delivery is still sent with "Zapisz", so
                    // every delivery of the position appears in the output.
                    AddDeliverySection(ioRecDocument, deliveryItem.Id.Value, null, deliveryItem.DeliveredQuantity.Value, deliveryItem.Name.Value, "Zapisz", country?.Shortcut);
                }
            }

            return ioRecDocument;
        }

        /// <summary>
        /// Wraps the base contractor fields in a "DaneKh" section and adds the address name. The
        /// base is called with prepareInSection false so it does not open a section of its own. The
        /// cast means baseDocument must be an InventoryDocument.
        /// </summary>
        protected override IHmfDocumentGenerator PrepareIORecBaseDocumentContractorData(IHmfDocumentGenerator ioRecDocument, BaseDocument baseDocument, bool prepareInSection = true)
        {
            ioRecDocument.BeginSection("DaneKh");
            ioRecDocument = base.PrepareIORecBaseDocumentContractorData(ioRecDocument, baseDocument, false);
            ioRecDocument.SetField("nazwaAdresu", ((InventoryDocument)baseDocument).AddressName.Value);
            ioRecDocument.EndSection();

            return ioRecDocument;
        }

        private IHmfDocumentGenerator PerpareIORecDocumentInventoryRegister(IHmfDocumentGenerator ioRecDocument, InventoryDocument inventoryDocument)
        {
            // A register id of 0 means none is set; an id the repository cannot find also leaves
            // "rejestrVAT" unset.
            if (inventoryDocument.InventoryRegister.Value != 0)
            {
                InventoryRegister inventoryRegister = inventoryRegisterRepository.Get(inventoryDocument.InventoryRegister.Value);
                if (inventoryRegister != null)
                {
                    ioRecDocument.SetField("rejestrVAT", inventoryRegister.Code);
                }
            }
            return ioRecDocument;
        }

        /// <summary>
        /// Corrected positions get the reduced field set; all others go through the base position
        /// helper.
        /// </summary>
        private IHmfDocumentGenerator PrepareIoRecInventoryPositions(IHmfDocumentGenerator ioRecDocument, InventoryPositionLight position)
        {
            if (!position.IsCorrectedPosition)
            {
                return PrepareIoRecBasePositions(ioRecDocument, position);
            }
            else
            {
                return PrepareIoRecCorrectedInventoryPositions(ioRecDocument, position);
            }
        }

        /// <summary>
        /// A corrected position sends its id only when it has one, so a new position (id 0) omits
        /// it. An empty accounting pattern is sent as EmptyValue.
        /// </summary>
        protected virtual IHmfDocumentGenerator PrepareIoRecCorrectedInventoryPositions(IHmfDocumentGenerator ioRecDocument, InventoryPositionLight position)
        {
            if (position.Id != 0)
            {
                ioRecDocument.SetField("id", position.Id);
            }

            ioRecDocument.SetField("rezerwacja", position.ReservationType);
            ioRecDocument.SetField("schematKs", string.IsNullOrEmpty(position.AccountingPattern) ? EmptyValue : position.AccountingPattern);

            return ioRecDocument;
        }

        /// <summary>
        /// Release documents are skipped, because only non-release documents write delivery
        /// sections. The custom-field definition id is read from the root attribute of the
        /// "Delivery" metadata.
        /// </summary>
        private void SaveDelivieresCustomFields(InventoryDocument inventoryDocument)
        {
            if (inventoryDocument.IsRelease.Value)
            {
                return;
            }

            var deliveryMetadataXDocument = dataMetadataService.GetDataMetadataXDoc("Delivery");
            Guid deliveryCustomFieldsDefinitionId = new Guid(deliveryMetadataXDocument.Root.Attribute(CustomFieldsDefinitionIdName).Value);

            var tmpPositions = inventoryDocument.DocumentPositions.GetItems<InventoryPosition>();
            Dictionary<string, object> customFieldsValues = new Dictionary<string, object>();
            List<CustomFieldDefinition> customFieldsDefinitions = new List<CustomFieldDefinition>();

            foreach (InventoryPosition position in tmpPositions)
            {
                if (position.GetModificationStatus() is not null)
                {
                    IList<Delivery> deliveries = position.Deliveries.GetItems<Delivery>();

                    // Definitions are taken once, from the first delivery of the first modified
                    // position, and reused for later positions. Read-only fields are dropped each
                    // time.
                    customFieldsDefinitions = customFieldsDefinitions.Any()
                        ? customFieldsDefinitions
                        : (List<CustomFieldDefinition>)deliveries[0]?.GetCustomFieldsDefinitions();
                    customFieldsDefinitions = customFieldsDefinitions.Where(x => !x.IsReadOnly).ToList();

                    foreach (Delivery delivery in deliveries)
                    {
                        XmlElementChangeType? deliveryModificationStatus = delivery.GetModificationStatus();

                        // A delivery is processed when it has its own change status, or when its
                        // position is new.
                        if (!(deliveryModificationStatus is not null || position.GetModificationStatus() is XmlElementChangeType.New))
                        {
                            continue;
                        }

                        int deliveryId = delivery.Id.Value;

                        // The values dictionary starts empty for each delivery because it is
                        // cleared at the end of the loop, so adding each symbol once cannot
                        // collide.
                        customFieldsDefinitions.ForEach(x => customFieldsValues.Add(x.Symbol, delivery.GetCustomFieldValueBySymbol(x.Symbol, false)));
                        // A delivery with id 0 has no record yet. Its values are cached with its
                        // XPath and a resolver that finds the id after the document is read back.
                        if (deliveryId == 0)
                        {
                            var customFieldCacheDefinition = new CustomFieldCacheDefinition();
                            customFieldCacheDefinition.ClasificationGuid = deliveryCustomFieldsDefinitionId;
                            customFieldCacheDefinition.XPath = delivery.XPath;
                            // The values are copied because the shared dictionary is cleared right
                            // after.
                            customFieldCacheDefinition.Values = new Dictionary<string, object>(customFieldsValues);
                            customFieldCacheDefinition.GetRecordId = baseDocument => GetRecordIdByXPath(baseDocument, customFieldCacheDefinition.XPath);
                            customFieldsUnsavedValuesCache.Add(customFieldCacheDefinition);
                        }
                        else
                        {
                            // Existing deliveries have their values saved directly under their id.
                            additionalFieldsRepository.SaveDoucmentFieldsValues(deliveryCustomFieldsDefinitionId, deliveryId, customFieldsValues);
                        }
                        customFieldsValues.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to the object at the XPath when the base lookup yields 0. If that object is a
        /// Delivery its id is returned, otherwise 0.
        /// </summary>
        protected override int GetRecordIdByXPath(BaseDocument baseDocument, string xPath)
        {
            int recordId = base.GetRecordIdByXPath(baseDocument, xPath);

            if (recordId == 0)
            {
                var xPathObject = baseDocument.GetFieldByPath(xPath);
                recordId = (xPathObject as Delivery)?.Id.Value ?? 0;
            }
            return recordId;
        }
        #endregion
    }
}
