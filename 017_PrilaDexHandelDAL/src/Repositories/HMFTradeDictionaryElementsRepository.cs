/*
 * Supplies the trade module's selectable dictionaries, each named by a shortcut string, and tells
 * listeners when their data changes. The public lookups go through two private dispatchers. One is
 * keyed by element id, with an optional user and filter dictionary. The other is keyed by title.
 * Each routes a shortcut to a database query, a hard-coded list or an injected repository, and
 * maps the rows into DictionaryElement or TradeDictionaryElement objects. The constructor
 * subscribes to database update notifications for a set of table names. OnBasUpdate turns each
 * notification into one ElementChanged event per affected shortcut, and country changes from the
 * shared dictionary repository are relayed the same way.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using static PrilaDex.Handel.BusinessLayer.Entities.AccountingSchemeOwner;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Holds live update subscriptions from construction onward, so whoever creates an instance
    /// should dispose it; Dispose is what releases the subscriptions made through basUpdateHelper.
    /// </summary>
    public class HMFTradeDictionaryElementsRepository : ITradeDictionaryElementsRepository, IDisposable
    {
        /// <summary>
        /// Injected collaborators. The inventory, inventory-register, document-type, bank-account
        /// and shared dictionary repositories serve the dictionaries not read through
        /// TradeDbContext here. The work-parameters repository decides how units of measure are
        /// listed for one product type. The login service supplies the current user's id for the
        /// payment-registry SQL.
        /// </summary>
        readonly IInventoryRepository inventoryRepository;
        readonly IWorkParametersRepository workParametersRepository;
        /// <summary>
        /// Wraps the injected update subscription; every Subscribe call in the constructor goes
        /// through it, and disposing it in Dispose ends delivery to OnBasUpdate.
        /// </summary>
        private BasUpdateHelper basUpdateHelper;
        private readonly ILoginService loginService;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IDictionaryElementsRepository dictionaryElementsRepository;
        private readonly IInventoryRegistersRepository inventoryRegisterRepository;
        private readonly IContractorBankAccountRepository contractorBankAccountRepository;
        /// <summary>
        /// Used as DocumentTypeId for the first group of entries in GetDocumentTemplateElements;
        /// the later groups use the literal values 101 to 105 and 109 instead of this constant.
        /// </summary>
        private const int IdZeroDocumentTemplateOffset = 100;
        /// <summary>
        /// Set once Dispose(true) has run, so further Dispose calls do not dispose basUpdateHelper
        /// a second time.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Stores the injected repositories and subscribes every table name below to the single
        /// OnBasUpdate handler. Adding a table therefore needs both a Subscribe call here and a
        /// matching case in GetTradeDictionariesShortcuts, since the handler decides which
        /// dictionaries changed from the table name and record fields alone.
        /// </summary>
        public HMFTradeDictionaryElementsRepository(IBasUpdateSubscription basUpdateSubscription,
            IInventoryRepository inventoryRepository, IWorkParametersRepository workParametersRepository,
            ILoginService loginService, IDocumentTypeRepository documentTypeRepository, IDictionaryElementsRepository dictionaryElementsRepository,
            IInventoryRegistersRepository inventoryRegisterRepository, IContractorBankAccountRepository contractorBankAccountRepository)
        {
            this.inventoryRepository = inventoryRepository;
            this.workParametersRepository = workParametersRepository;
            this.loginService = loginService;
            this.documentTypeRepository = documentTypeRepository;
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.inventoryRegisterRepository = inventoryRegisterRepository;
            this.contractorBankAccountRepository = contractorBankAccountRepository;

            // The helper must exist before any Subscribe call, as each subscription is registered
            // through it and later released by its Dispose.
            basUpdateHelper = new BasUpdateHelper(basUpdateSubscription);
            basUpdateHelper.Subscribe(OnBasUpdate, "XT");
            basUpdateHelper.Subscribe(OnBasUpdate, "DK");
            basUpdateHelper.Subscribe(OnBasUpdate, "ZO");
            basUpdateHelper.Subscribe(OnBasUpdate, "CN");
            basUpdateHelper.Subscribe(OnBasUpdate, "SK");
            basUpdateHelper.Subscribe(OnBasUpdate, "TW");
            basUpdateHelper.Subscribe(OnBasUpdate, "SD");
            basUpdateHelper.Subscribe(OnBasUpdate, "KH");
            basUpdateHelper.Subscribe(OnBasUpdate, "ZZ");
            basUpdateHelper.Subscribe(OnBasUpdate, "MG");
            basUpdateHelper.Subscribe(OnBasUpdate, "ZK");
            basUpdateHelper.Subscribe(OnBasUpdate, "KR");
            // Unlike the short table codes above, this name is matched whole in
            // GetTradeDictionariesShortcuts, where it maps straight to the OfferDocumentKinds
            // dictionary without reading any field.
            basUpdateHelper.Subscribe(OnBasUpdate, "OfferDocumentKinds");

            // Country changes from the shared dictionary repository are republished as trade
            // dictionary events by DictionaryElementsRepository_ElementChanged.
            dictionaryElementsRepository.ElementChanged += DictionaryElementsRepository_ElementChanged;
        }

        /// <summary>
        /// Each event carries a single DictionaryShortcut, so one database update that affects
        /// several dictionaries produces several events in a row.
        /// </summary>
        public event EventHandler<TradeDictionaryElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// Handles one update notification. It resolves the affected shortcuts, converts the
        /// operation into a DataChangeType and raises ElementChanged once per shortcut. For
        /// example, an XT record whose super field is 10000 yields one VatRates event, and an SD
        /// record yields six events, one per numeration or document-type dictionary.
        /// </summary>
        private void OnBasUpdate(BasUpdateInfoEx infoEx)
        {
            // With no subscribers all work is skipped, including the database query that
            // GetXtRootFromBasUpdateInfo may run for XT records without a root field.
            if (ElementChanged == null) return;

            var tradeDictionariesShortcuts = GetTradeDictionariesShortcuts(infoEx);
            // Null means the table or its field value is not mapped to any dictionary. An empty
            // list, which only XT can return, also raises nothing because the loop below does not
            // run.
            if (tradeDictionariesShortcuts == null) return;

            foreach (var tradeDictionaryShortcut in tradeDictionariesShortcuts)
            {
                // A new argument object is built for every shortcut, so a handler that changes one
                // event's arguments cannot affect what the next shortcut's handlers receive.
                ElementChanged(this, new TradeDictionaryElementChangedEventArgs()
                {
                    IdsList = new[] { new Identifier(GetDictionaryElementId(infoEx), Guid.Empty) },
                    ChangeType = GetDataChangeTypeFromOperationType(infoEx.Operation),
                    DictionaryShortcut = tradeDictionaryShortcut
                });
            }
        }

        private int GetDictionaryElementId(BasUpdateInfoEx infoEx)
        {
            return 0;
        }

        /// <summary>
        /// Maps an update notification to the dictionary shortcuts it invalidates. XT uses super
        /// first and then root; CN, TW, DK, KH and ZZ use typ; SK uses super. SD, ZO, MG and
        /// OfferDocumentKinds map without reading fields. A known table whose field is absent,
        /// unparsable or unmatched leaves the switch and returns null, except XT, which returns an
        /// empty list.
        /// </summary>
        private List<string> GetTradeDictionariesShortcuts(BasUpdateInfoEx infoEx)
        {
            switch (infoEx.TableName)
            {
                case "XT":

                    // Super is checked first and wins: super 5401 returns only
                    // SaleDocumentCorrectionDescriptions without looking at root. HasData guards
                    // notifications that carry no field values, such as ones reporting only a
                    // record id.
                    if (infoEx.HasData() && infoEx.HasField("super"))
                    {
                        var xtSuper = infoEx.FieldToInt("super");
                        if (xtSuper.Valid)
                        {
                            switch (xtSuper.Value)
                            {
                                case 10000:
                                    return new List<string>() { "VatRates" };
                                case 5400:
                                    return new List<string>() { "SaleDocumentDescriptions" };
                                case 5401:
                                    return new List<string>() { "SaleDocumentCorrectionDescriptions" };
                                case 5404:
                                case 5406:
                                    return new List<string>() { "InventoryDocumentDescriptions" };
                                case 5418:
                                    return new List<string>() { "ForeignOrderDocumentDescriptions" };
                                case 10600:
                                    return new List<string>() { "InventoryRegisters" };
                                case 10400:
                                    return new List<string>() { "PurchaseVatRegisters" };
                            }
                        }
                    }

                    // Reached when super is absent, invalid or not one of the listed values. Root
                    // is taken from the notification if present, otherwise read from the database
                    // by record id.
                    var xtRoot = GetXtRootFromBasUpdateInfo(infoEx);
                    if (xtRoot != null)
                    {
                        switch (xtRoot)
                        {
                            // A change under root 1000 affects sale and purchase VAT registers and
                            // both rate-expanded variants, because GetVatRegistersWithRates builds
                            // its rows from the plain register lists.
                            case 1000:
                                return new List<string>() { "VatRegisters", "VatRegistersWithRates", "PurchaseVatRegisters", "PurchaseVatRegistersWithRates" };
                            case 2200:
                                return new List<string>() { "KatalogTw" };
                            case 2300:
                                return new List<string>() { "SaleDocumentCatalog" };
                            case 2500:
                                return new List<string>() { "InventoryDocumentCatalog" };
                            case 2600:
                                return new List<string>() { "PurchaseDocumentCatalog" };
                            case 2700:
                                return new List<string>() { "ForeignOrderDocumentCatalog" };
                            case 3000:
                                return new List<string>() { "OfferDocumentCatalog" };
                                
                        }
                    }
                    // An XT change that matches neither super nor root returns an empty list
                    // rather than null, so OnBasUpdate raises no event for it.
                    return new List<string>();
                // Only CN rows with typ 13 count as exchange-rate changes; every other CN row
                // breaks out of the switch and returns null.
                case "CN":
                    if (infoEx.HasData() && infoEx.HasField("typ"))
                    {
                        var cnTyp = infoEx.FieldToInt("typ");
                        if (cnTyp.Valid && cnTyp.Value == 13)
                        {
                            return new List<string>() { "ExchangeRates" };
                        }
                    }
                    break;
                // SK rows are distinguished by super. 9144 is the same value
                // GetProductPostingParameter filters on, so this mapping and that query must
                // change together.
                case "SK":
                    if (infoEx.HasData() && infoEx.HasField("super"))
                    {
                        var skSuper = infoEx.FieldToInt("super");

                        if (skSuper.Valid)
                        {
                            switch (skSuper.Value)
                            {
                                case 9144:
                                    return new List<string>() { "ProductPostingParameter" };
                                case 9121:
                                    return new List<string>() { "SaleAccountingPattern" };
                                case 9125:
                                    return new List<string>() { "InventoryAccountingPattern" };
                                case 9123:
                                    return new List<string>() { "PurchaseAccountingPattern" };
                            }
                        }
                    }
                    break;
                case "TW":
                    if (infoEx.HasData() && infoEx.HasField("typ"))
                    {
                        var twTyp = infoEx.FieldToInt("typ");
                        if (twTyp.Valid)
                        {
                            switch (twTyp.Value)
                            {
                                // A currency change invalidates both currency dictionaries,
                                // because CurrencyWithPercent is the plain currency list with one
                                // synthetic entry in front.
                                case 109:
                                    return new List<string>() { "Currency", "CurrencyWithPercent" };
                                case 110:
                                    return new List<string>() { "ProductKinds" };
                            }
                        }
                    }
                    break;
                // Any DK row with a parsable typ refreshes both document-kind dictionaries; the
                // typ value itself is not compared with anything.
                case "DK":
                    if (infoEx.HasData() && infoEx.HasField("typ"))
                    {
                        var dkTyp = infoEx.FieldToInt("typ");
                        if (dkTyp.Valid)
                        {
                            return new List<string>() { "SaleDocumentKinds", "PurchaseDocumentKinds" };
                        }
                    }
                    break;
                // SD changes are not narrowed by any field: they invalidate the numeration list
                // plus all five document-type dictionaries.
                case "SD":
                    return new List<string>() { "DocumentNumerations", "InventoryDocumentTypes", "SaleDocumentTypes", "PurchaseDocumentTypes", "ForeignOrderDocumentTypes", "OfferDocumentTypes" };
                // KH and ZZ both feed Inventories and Departments, through different typ values.
                // KH 105 and ZZ 101 give Inventories; KH 108 and ZZ 99 give Departments.
                case "KH":
                    if (infoEx.HasData() && infoEx.HasField("typ"))
                    {
                        var khTyp = infoEx.FieldToInt("typ");
                        if (khTyp.Valid)
                        {
                            switch (khTyp.Value)
                            {
                                case 105:
                                    return new List<string>() { "Inventories" };
                                case 108:
                                    return new List<string>() { "Departments" };
                            }
                        }
                    }
                    break;
                // ZZ rows with typ 100 are the same user-to-registry links that the
                // payment-registry queries join on, and their changes are reported under
                // PaymentRegistries.
                case "ZZ":
                    if (infoEx.HasData() && infoEx.HasField("typ"))
                    {
                        var zzTyp = infoEx.FieldToInt("typ");
                        if (zzTyp.Valid)
                        {
                            switch (zzTyp.Value)
                            {
                                case 99:
                                    return new List<string>() { "Departments" };
                                case 100:
                                    return new List<string>() { "PaymentRegistries" };
                                case 101:
                                    return new List<string>() { "Inventories" };
                            }
                        }
                    }
                    break;
                // ZO, MG and OfferDocumentKinds each feed exactly one dictionary, so no field of
                // the notification is read.
                case "ZO":
                    return new List<string>() { "ForeignOrderDocumentKinds" };
                case "MG":
                    return new List<string>() { "InventoryDocumentKinds" };
                case "OfferDocumentKinds":
                    return new List<string>() { "OfferDocumentKinds" };

            }

            // Reached for a subscribed table whose row matched no case, and for any table name not
            // handled above.
            return null;
        }

        /// <summary>
        /// Relays changes of the shared countries dictionary as one event per name in
        /// CountriesDictionarysNames, keeping the original ids and change type. Changes in any
        /// other shared dictionary are ignored.
        /// </summary>
        private void DictionaryElementsRepository_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            if (e.DictionaryId.Guid == Interfaces.Consts.ElementKinds.CountriesDictionaryGuid)
            {
                foreach (var countryDictName in CountriesDictionarysNames)
                {
                    ElementChanged?.Invoke(this, new TradeDictionaryElementChangedEventArgs
                    {
                        IdsList = e.IdsList,
                        ChangeType = e.ChangeType,
                        DictionaryShortcut = countryDictName
                    });
                }
            }
        }

        /// <summary>
        /// Trade dictionaries derived from the shared countries dictionary. Adding a name here
        /// makes every country change raise an event for that name as well.
        /// </summary>
        private readonly string[] CountriesDictionarysNames = { "IntrastatCountries" };

        /// <summary>
        /// Returns the root value of an XT record, or null for any other table. The notification's
        /// own root field is preferred, and a present but unparsable root returns null without
        /// querying.
        /// </summary>
        private int? GetXtRootFromBasUpdateInfo(BasUpdateInfoEx basUpdateInfo)
        {
            if (basUpdateInfo.TableName != "XT")
            {
                return null;
            }

            if (basUpdateInfo.HasData() && basUpdateInfo.HasField("root"))
            {
                var xtRoot = basUpdateInfo.FieldToInt("root");
                if (!xtRoot.Valid)
                {
                    return null;
                }
                return xtRoot.Value;
            }

            // Fallback when the notification carries no root: the row is read by RecordId through
            // a parameter. FirstOrDefault yields null both when the row no longer exists and when
            // its root column is NULL.
            const string sqlText = "SELECT [root] FROM hm.xt where id = @id";
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.Database.SqlQuery<int?>(sqlText, new SqlParameter("id", basUpdateInfo.RecordId)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Insert and Delete map directly; every other operation value is reported as Update.
        /// </summary>
        private DataChangeType GetDataChangeTypeFromOperationType(OperationType operationType)
        {
            switch (operationType)
            {
                case OperationType.Insert:
                    return DataChangeType.Add;
                case OperationType.Delete:
                    return DataChangeType.Delete;
                default:
                    return DataChangeType.Update;
            }
        }

        /// <summary>
        /// List behind IsDictionaryServiced. A shortcut dispatched in GetElements but absent here
        /// is reported as not serviced, so both places must change together. A new list is built on
        /// every access.
        /// </summary>
        private IList<string> ServicedDictionaries
        {
            get
            {
                return new List<string>
                {
                    "UnitsOfMeasure","AddressesCatalog","Currency", "CurrencyWithPercent", "VatRates", "KatalogTw", "ProductKinds",
                    "UnitTypes", "DeliveryTemplateKinds", "PriceRoundings", "SalePriceTranslations", "ProductTypes",
                    "ExchangeRates", "DocumentNumerations", "InventoryDocumentTypes", "SaleDocumentTypes", "PurchaseDocumentTypes", "ForeignOrderDocumentTypes",
                    "OfferDocumentTypes","FiscalNameKinds", "ProductPostingParameter", "SaleDocumentCatalog", "SaleDocumentKinds",
                    "Departments", "SaleAccountingPattern", "DocumentBaseTypes", "DocumentTemplates", "ReservationTypes", "CorrectionTypes", "RegisterMethods",
                    "CalculateVatMethods", "VatRegisters", "VatRegistersWithRates","PurchaseVatRegistersWithRates","Inventories",
                    "DiscountKind", "SaleDocumentDescriptions", "SaleDocumentCorrectionDescriptions", "DepartmentPaymentRegistries", "CurrentUserPaymentRegistries",
                    "ForeignOrderDocumentKinds", "ForeignOrderDocumentCatalog", "ForeignOrderDocumentDescriptions","InventoryDocumentCatalog",
                    "InventoryDocumentKinds", "InventoryAccountingPattern", "AdvanceInvoiceDescriptionType", "AdvanceInvoicePaymentAmount",
                    "AdvanceInvoicePaymentBreakdown", "InventoryDocumentDescriptions", "DeliveryPositions", "ForeignCodes", "InventoryRegisters",
                    "IntrastatCountries", "InventoryDocumentIssueMode", "InvoiceTemplateInterval",
                    "InvoiceTemplateEmailSendingOption", "RecurringInvoiceDictionary","PurchaseAccountingPattern","PurchaseDocumentCatalog","PurchaseDocumentKinds",
                    "PurchaseVatRegisters","ContractorBankAccounts", "OfferDocumentKinds","OfferDocumentCatalog","OfferDocumentTags", "OfferDocumentStatuses"
                };
            }
        }

        public bool IsDictionaryServiced(string dictShortcut)
        {
            // List.Contains uses ordinal, case-sensitive string equality, so "VatRates" is
            // serviced but "vatrates" is not.
            return ServicedDictionaries.Contains(dictShortcut);
        }

        /// <summary>
        /// Looks up one element by id through the id dispatcher, with no user and no filters. This
        /// path does not pass through the try block of the public GetElements, so database or
        /// parsing exceptions reach the caller.
        /// </summary>
        public DictionaryElement GetElement(string dictionaryShortcut, int elementId)
        {
            return GetElements(dictionaryShortcut, elementId, null, null).FirstOrDefault();
        }

        /// <summary>
        /// Passes filterId as the only filter entry, under an empty key. A builder that accepts a
        /// lone unnamed entry picks it up: for DepartmentPaymentRegistries, filterId 7 becomes
        /// departmentId 7. Builders that look for named keys return an empty list, such as
        /// ForeignCodes without ContractorId and AddressesCatalog, which rejects the empty column
        /// name.
        /// </summary>
        public DictionaryElement GetElement(string dictionaryShortcut, int? elementId, int filterId)
        {
            Dictionary<string, object> serverFilterParams = new Dictionary<string, object>();
            serverFilterParams.Add("", filterId);
            return GetElements(dictionaryShortcut, elementId, null, serverFilterParams).FirstOrDefault();
        }

        /// <summary>
        /// Title lookup served by the title dispatcher; other shortcuts produce nothing, and
        /// FirstOrDefault then returns null. For currencies and accounting patterns the title is
        /// compared with Shortcut, for addresses with Title.
        /// </summary>
        public DictionaryElement GetElement(string dictionaryShortcut, string elementTitle)
        {
            return GetElements(dictionaryShortcut, elementTitle).FirstOrDefault();
        }

        /// <summary>
        /// Public list entry point. The five currency and accounting-pattern shortcuts have no case
        /// in the id dispatcher, so they go to the title-based overload with no title, and their
        /// userId and filters are dropped. Every other shortcut goes to the id dispatcher with no
        /// element id, so the whole dictionary is returned, narrowed only by userId and filters.
        /// </summary>
        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? userId, Dictionary<string, object> serverFilterParams = null)
        {
            try
            {
                if (dictionaryShortcut.Equals("Currency") || dictionaryShortcut.Equals("CurrencyWithPercent") ||
                    dictionaryShortcut.Equals("SaleAccountingPattern") || dictionaryShortcut.Equals("InventoryAccountingPattern")
                    || dictionaryShortcut.Equals("PurchaseAccountingPattern"))
                {
                    return GetElements(dictionaryShortcut, null);
                }
                // elementId is passed as null, so builders that filter by id return all their
                // elements here.
                return GetElements(dictionaryShortcut, null, userId, serverFilterParams);
            }
            catch (Exception e)
            {
                var c = e.Message;
            }
            // Reached after any exception thrown while the result was built, such as a failed
            // query or an unparsable filter value, and turns it into an empty list. Iterator
            // builders run their queries only when the caller enumerates, so their exceptions
            // surface there instead: currency with percent, exchange rates, numerations and
            // document descriptions.
            return new List<DictionaryElement>();
        }

        /// <summary>
        /// Title dispatcher. It covers only shortcuts whose builders can match a title; any other
        /// shortcut returns an empty sequence. A null or empty title means no title filter.
        /// </summary>
        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, string elementTitle)
        {
            switch (dictionaryShortcut)
            {
                #region Standardowe
                case "Currency":
                    return GetCurrency(elementTitle);
                case "CurrencyWithPercent":
                    return GetCurrencyWithPercent(elementTitle);
                case "SaleAccountingPattern":
                    return GetSaleAccountingPatternElements(elementTitle);
                case "InventoryAccountingPattern":
                    return GetInventoryAccountingPatternElements(elementTitle);
                case "PurchaseAccountingPattern":
                    return GetPurchaseAccountingPatternElements(elementTitle);
                case "AddressesCatalog":
                    return GetAddressesCatalogElements(null, elementTitle);
                    #endregion
            }
            return Enumerable.Empty<DictionaryElement>();
        }

        /// <summary>
        /// Id dispatcher behind GetElement and the public GetElements. elementId narrows only
        /// builders that receive it. userId is used only by Inventories and Departments, and
        /// serverFilterParams only by builders it is passed to. An unknown shortcut gets an empty
        /// list.
        /// </summary>
        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? elementId, int? userId, Dictionary<string, object> serverFilterParams = null)
        {
            switch (dictionaryShortcut)
            {
                #region Standardowe
                case "VatRates":
                    return GetVatRatesElements(elementId);
                case "KatalogTw":
                    return GetTradeCatalogElements<ProductCatalog>(elementId);
                case "ProductKinds":
                    return GetProductKindsElements(elementId);
                case "UnitTypes":
                    return GetUnitTypesElements(elementId);
                case "DeliveryTemplateKinds":
                    return GetDeliveryTemplateKindsElements(elementId);
                case "PriceRoundings":
                    return GetPriceRoundingsElements(elementId);
                case "SalePriceTranslations":
                    return GetSalePriceTranslationsElements(elementId);
                case "ProductTypes":
                    return GetProductTypesElements(elementId);
                case "ExchangeRates":
                    return GetExchangeRates(elementId);
                case "DocumentNumerations":
                    return GetDocumentNumerations(elementId);
                case "InventoryDocumentTypes":
                    // The five document-type dictionaries share one builder and differ only in the
                    // base type; the caller's filter dictionary is passed on to the document-type
                    // repository.
                    return GetDocumentTypes(DocumentBaseTypeEnum.WarehouseDocuments, serverFilterParams);
                case "SaleDocumentTypes":
                    return GetDocumentTypes(DocumentBaseTypeEnum.SaleDocuments, serverFilterParams);
                case "PurchaseDocumentTypes":
                    return GetDocumentTypes(DocumentBaseTypeEnum.PurchaseDocuments, serverFilterParams);
                case "ForeignOrderDocumentTypes":
                    return GetDocumentTypes(DocumentBaseTypeEnum.ForeignOrdersDocuments, serverFilterParams);
                case "OfferDocumentTypes":
                    return GetDocumentTypes(DocumentBaseTypeEnum.OfferDocuments, serverFilterParams);
                case "FiscalNameKinds":
                    return GetFiscalNameKindsElements(elementId);
                case "ProductPostingParameter":
                    return GetProductPostingParameter(elementId);
                   
                    #endregion
                #region Towarowe
                case "SaleDocumentCatalog":
                    return GetTradeCatalogElements<SaleDocumentCatalog>(elementId);
                case "InventoryDocumentCatalog":
                    return GetTradeCatalogElements<InventoryDocumentCatalog>(elementId);
                case "SaleDocumentKinds":
                    return GetSaleDocumentsElements(elementId);
                case "InventoryDocumentKinds":
                    return GetInventoryDocumentsElements(elementId);
                case "DocumentBaseTypes":
                    return GetDocumentBaseTypesElements(elementId);
                case "DocumentTemplates":
                    return GetDocumentTemplateElements(elementId);
                case "Inventories":
                    // Inventories uses userId to restrict the list to that user's inventories.
                    // Departments uses it only to set UserHasAccess while still listing every
                    // department.
                    return GetInventoriesElements(elementId, userId);
                case "Departments":
                    return GetDepartmentsElements(elementId, userId);
                case "ReservationTypes":
                    return GetWarehouseReservationTypeElements(elementId);
                case "CorrectionTypes":
                    return GetCorrectionTypeElements(elementId);
                case "RegisterMethods":
                    return GetRegisterMethodElements(elementId);
                case "CalculateVatMethods":
                    return GetCalculateVatMethodElements(elementId);
                case "VatRegisters":
                    // The four VAT register shortcuts take neither id nor filters and list every
                    // register. The WithRates variants expand each register into one row per
                    // matching VAT rate.
                    return GetVatRegisters();
                case "PurchaseVatRegisters":
                    return GetPurchaseVatRegisters();
                case "PurchaseVatRegistersWithRates":
                    return GetPurchaseVatRegistersWithRates();
                case "VatRegistersWithRates":
                    return GetSaleVatRegistersWithRates();
                case "AddressesCatalog":
                    return GetAddressesCatalogElements(elementId, null, serverFilterParams);
                case "UnitsOfMeasure":
                    return GetUnitOfMeasureElements(elementId, serverFilterParams);
                case "DiscountKind":
                    return GetDiscountKindElements(elementId);
                case "InventoryDocumentIssueMode":
                    return GetInventoryDocumentIssueMode(elementId);
                case "SaleDocumentDescriptions":
                    return GetSaleDocumentDescriptions();
                case "ForeignOrderDocumentDescriptions":
                    return GetForeignOrderDocumentDescriptions();
                case "InventoryDocumentDescriptions":
                    return GetInventoryDocumentDescriptions();
                case "SaleDocumentCorrectionDescriptions":
                    return GetSaleDocumentCorrectionDescriptions();
                case "DepartmentPaymentRegistries":
                    return GetDepartmentPaymentRegistries(elementId, serverFilterParams);
                case "CurrentUserPaymentRegistries":
                    return GetCurrentUserPaymentRegistries(serverFilterParams);
                case "ForeignOrderDocumentKinds":
                    return GetForeignOrderDocumentKindElements(elementId);
                case "PurchaseDocumentKinds":
                    return GetPurchaseDocumentKindElements(elementId);
                case "OfferDocumentKinds":
                    return GetOfferDocumentKindElements(elementId);
                case "ForeignOrderDocumentCatalog":
                    return GetTradeCatalogElements<ForeignOrderCatalog>(elementId);
                case "PurchaseDocumentCatalog":
                    return GetTradeCatalogElements<PurchaseDocumentCatalog>(elementId);
                case "OfferDocumentCatalog":
                    return GetTradeCatalogElements<OfferCatalog>(elementId);
                case "AdvanceInvoiceDescriptionType":
                    return GetAdvanceInvoiceDescriptionType(elementId);
                case "AdvanceInvoicePaymentAmount":
                    return GetAdvanceInvoicePaymentAmount(elementId);
                case "AdvanceInvoicePaymentBreakdown":
                    return GetAdvanceInvoicePaymentBreakdown(elementId);
                case "InventoryRegisters":
                    return GetInventoryRegisters();
                case "DeliveryPositions":
                    return GetDeliveryPositions();
                case "ForeignCodes":
                    return GetForeignCodes(serverFilterParams);
                case "IntrastatCountries":
                    return GetIntrastatCountries();
                case "InvoiceTemplateInterval":
                    return GetInvoiceTemplateInterval();
                case "InvoiceTemplateEmailSendingOption":
                    return GetInvoiceTemplateEmailSendingOption();
                case "RecurringInvoiceDictionary":
                    return GetRecurringInvoiceDictionary();
                case "ContractorBankAccounts":
                    return GetContactorBankAccounts(serverFilterParams);
                case "OfferDocumentTags":
                    // Tags are selected by owner type; this literal picks the offer-document tags
                    // from the shared tag table.
                    return this.GetTags("OfferDocument");
                case "OfferDocumentStatuses":
                    return this.GetOfferDocumentStatuses<OfferDocumentStatus>();
                    #endregion
            }
            // Unknown shortcuts end here with an empty list; IsDictionaryServiced tells an unknown
            // shortcut apart from a dictionary that is merely empty.
            return new List<DictionaryElement>();
        }

        /// <summary>
        /// Builds IntrastatCountries from two shared dictionaries. Countries come first, sorted by
        /// title, with their title copied into Description and two codes rewritten. Destination
        /// entries follow in the order the repository returns them.
        /// </summary>
        private IEnumerable<DictionaryElement> GetIntrastatCountries()
        {
            var countries = dictionaryElementsRepository.GetElements("Kraje", true).OrderBy(e => e.Title).ToList();
            foreach (var country in countries)
            {
                country.Description = country.Title;
                // Two shortcut codes are replaced before returning, EL by GR and RS by XS; every
                // other country keeps its stored code.
                if (country.Shortcut == "EL")
                {
                    country.Shortcut = "GR";
                }
                else if (country.Shortcut == "RS")
                {
                    country.Shortcut = "XS";
                }
            }
            // Destination entries are set active whatever their stored state. They are appended
            // after the sorted countries and not sorted among them.
            var destinations = dictionaryElementsRepository.GetElements("Miejsce przeznaczenia", true).ToList();
            destinations.ForEach(x => x.IsActive = true);

            countries.AddRange(destinations);

            return countries;
        }

        /// <summary>
        /// Lists the foreign product codes of one contractor. The filter dictionary must hold a
        /// ContractorId entry; with no dictionary, or no such key, the result is empty.
        /// Convert.ToInt32 accepts a number or numeric text, for example 15 or "15", and throws on
        /// other text.
        /// </summary>
        private IEnumerable<DictionaryElement> GetForeignCodes(Dictionary<string, object> serverFilterParams = null)
        {
            if (serverFilterParams == null)
            {
                return Enumerable.Empty<DictionaryElement>();
            }
            var contractorIdParameter = serverFilterParams.FirstOrDefault(k => k.Key == "ContractorId").Value;
            if (contractorIdParameter == null)
            {
                return Enumerable.Empty<DictionaryElement>();
            }
            var contractorId = Convert.ToInt32(contractorIdParameter);
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // Only code rows of type 32 are read. Each becomes an active element whose
                // Shortcut is the code, carrying the product and contractor ids, and the rows are
                // sorted by code in the database.
                return dbContext.ForeignCodes.Where(c => c.Type == 32 && c.ContractorId == contractorId)
                    .Select(c => new TradeDictionaryElement
                    {
                        Id = c.Id,
                        ProductId = c.ProductId,
                        ContractorId = c.ContractorId,
                        Shortcut = c.Code,
                        IsActive = true
                    })
                    .OrderBy(f => f.Shortcut)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns every delivery position as an active element, with Kod as the shortcut plus the
        /// product id and date; it takes no id or filter.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDeliveryPositions()
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.DeliveryPositions
                    .Select(p => new TradeDictionaryElement()
                    {
                        Shortcut = p.Kod,
                        Id = p.Id,
                        ProductId = p.IdTw,
                        Date = p.Data,
                        IsActive = true
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// The purchase register list is cast back to its concrete element type. This works only
        /// because GetPurchaseVatRegisters returns a List of TradeDictionaryElement; another return
        /// shape would make the cast throw.
        /// </summary>
        private IEnumerable<DictionaryElement> GetPurchaseVatRegistersWithRates()
        {
            var regsWithoutPp = (IEnumerable<TradeDictionaryElement>)GetPurchaseVatRegisters();

            return GetVatRegistersWithRates(regsWithoutPp);
        }
        
        /// <summary>
        /// Same cast as the purchase variant, relying on GetVatRegisters building a List of
        /// TradeDictionaryElement.
        /// </summary>
        private IEnumerable<DictionaryElement> GetSaleVatRegistersWithRates()
        {
            var regsWithoutPp = (IEnumerable<TradeDictionaryElement>)GetVatRegisters();

            return GetVatRegistersWithRates(regsWithoutPp);
        }

        /// <summary>
        /// Pairs each register with VAT rates and returns one element per register-rate pair. Id,
        /// titles and register type come from the register, DictionaryId holds the rate id, and
        /// IsNp marks a rate of the NP type. Rates are loaded once, ordered by OrderNumber, before
        /// the loops run.
        /// </summary>
        private IEnumerable<DictionaryElement> GetVatRegistersWithRates(IEnumerable<TradeDictionaryElement> vatRegisters)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // Each rate is tagged with DictionaryId 0 for the NP type and 1 otherwise. The tag
                // is used only for matching below and is not the DictionaryId emitted.
                var vatRates = dbContext.Set<VatRate>().OrderBy(r => r.OrderNumber).Select(elem => new TradeDictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Description,
                    CurrencyValue = elem.Value,
                    IsActive = (elem.Flag & 128) != 0,
                    DateFrom = elem.DateFrom ?? DateTime.MinValue,
                    DateTo = elem.DateTo ?? DateTime.MaxValue,
                    DictionaryId = elem.Type == StVatType.vatNp ? 0 : 1
                }).ToList();


                var registerVatRates = new List<TradeDictionaryElement>();
                foreach (var register in vatRegisters)
                {
                    // A register with DictionaryId 0 receives only rates tagged 0, and a register
                    // with any other DictionaryId only rates tagged 1. Example: a sale register of
                    // type 181 gets DictionaryId 1 and pairs with every non-NP rate, so with three
                    // such rates it yields three rows sharing the register's Id.
                    foreach (var rate in vatRates.Where(x => (x.DictionaryId != 0 && register.DictionaryId != 0) || x.DictionaryId == register.DictionaryId))
                    {
                        registerVatRates.Add(new TradeDictionaryElement()
                        {
                            Id = register.Id,
                            Title = register.Title,
                            Description = register.Description,
                            Shortcut = register.Shortcut,
                            IsActive = register.IsActive,
                            RegistryType = register.RegistryType,
                            DictionaryId = rate.Id,
                            IsNp = rate.DictionaryId == 0 // Trzeba wiedzieć czy jest to rejestr NP żeby w GUI móc ustawiać stawki dla magazynu
                        });
                    }
                }

                return registerVatRates;
            }
        }

        /// <summary>
        /// Sale VAT registers sorted by code. DictionaryId copies the register type, except that
        /// type 181 becomes 1; GetVatRegistersWithRates only asks whether it is zero.
        /// </summary>
        private IEnumerable<DictionaryElement> GetVatRegisters()
        {
            return GetVatRegistersFromSql<VatRegister>()
                .OrderBy(v => v.Code)
                .Select(v => new TradeDictionaryElement()
                {
                    Id = v.Id,
                    Title = v.Name,
                    Description = v.Name,
                    Shortcut = v.Code,
                    IsActive = v.IsActive,
                    RegistryType = v.Type,
                    DictionaryId = v.Type == 181 ? 1 : v.Type
                })
                .ToList();
        }

        /// <summary>
        /// Purchase VAT registers sorted by code, with DictionaryId equal to the register type, so
        /// a type 0 register pairs only with NP rates in GetVatRegistersWithRates.
        /// </summary>
        private IEnumerable<DictionaryElement> GetPurchaseVatRegisters()
        {
            return GetVatRegistersFromSql<PurchaseVatRegister>().OrderBy(v => v.Code).Select(v => new TradeDictionaryElement()
            {
                Id = v.Id,
                Title = v.Name,
                Description = v.Name,
                Shortcut = v.Code,
                IsActive = v.IsActive,
                RegistryType = v.Type,
                DictionaryId = v.Type
            }).ToList();
        }

        /// <summary>
        /// Loads the whole entity set into memory before the context is disposed; callers sort and
        /// map the list afterwards. The ToList must stay, because enumerating a query after its
        /// context is disposed fails.
        /// </summary>
        private IEnumerable<T> GetVatRegistersFromSql<T>() where T : class
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.Set<T>().ToList();
            }
        }

        /// <summary>
        /// Registers come from the injected repository, not TradeDbContext. When the repository
        /// returns null this method also returns null rather than an empty sequence, so callers
        /// must check for null.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoryRegisters()
        {
            var registers = inventoryRegisterRepository.GetAll();
            if (registers == null)
            {
                return null;
            }
            return registers.Select(v => new TradeDictionaryElement()
                {
                    Id = v.Id,
                    Title = v.Name,
                    Description = v.Name,
                    Shortcut = v.Code,
                    IsActive = v.IsActive,
                    RegistryType = v.Type,
                    DictionaryId = v.Type
                })
                .ToList();
        }

        /// <summary>
        /// Lists the post-office addresses matching one column value. The first filter entry
        /// supplies both the column and the value: the value must parse as an int greater than
        /// zero, and the key must be one of the allowed column names. Example: {"ContractorId": 42}
        /// produces WHERE ContractorId = 42. Any other shape yields an empty list.
        /// </summary>
        private IEnumerable<TradeDictionaryElement> GetAddressesCatalogElements(int? elementId = null, string elementTitle = null, Dictionary<string, object> serverFilterParams = null)
        {
            if (serverFilterParams == null || !serverFilterParams.Any() || !int.TryParse(serverFilterParams.First().Value.ToString(), out int contractorId) || contractorId <= 0)
            {
                return new List<TradeDictionaryElement>();
            }

            var filterColumn = serverFilterParams.First().Key;
            // The key is inserted verbatim as a column name, so only these aliases of the inner
            // SELECT can reach the SQL text; the comparison ignores case.
            if (!new[] { "Id", "ContractorId", "Title", "Shortcut", "Description", "City", "KsefDepartmentValue" }.Contains(filterColumn, StringComparer.OrdinalIgnoreCase))
            {
                return new List<TradeDictionaryElement>();
            }

            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // The inner SELECT renames the address columns to the AddressesCatalogElement
                // properties. Description is street plus house number, with "/apartment" added
                // when ApartmentNo is not empty: street "Long", house "5", apartment "3" gives
                // "Long 5/3", and an empty apartment gives "Long 5". The left join keeps addresses
                // that have no department value.
                string sqlText = @"SELECT * FROM
	                            (SELECT 
			                           [Id]
			                          ,[Khid] as ContractorId
		                              ,[AddressName] as Title
		                              ,[Street] as Shortcut
									  ,IIF([ApartmentNo] = '',[Street] + ' ' + [HouseNo], [Street] + ' ' + [HouseNo] + '/' + [ApartmentNo]) as Description
									  ,[Place] as City
                                      ,[KsefDepartmentValue] as KsefDepartmentValue
	                              FROM [HM].[ContractorPostOfficeAddresses] LEFT JOIN HM.KSef_Departments KsefAddress ON KsefAddress.STPostOfficeAddressesId = Id) s";

                sqlText += $" WHERE {filterColumn} = {contractorId}";

                // SqlQuery returns an enumerable rather than a composable database query, so
                // AsQueryable and the Where calls below filter the fetched rows in memory.
                var query = dbContext.Database.SqlQuery<AddressesCatalogElement>(sqlText).AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                if (!string.IsNullOrEmpty(elementTitle))
                {
                    query = query.Where(x => x.Title == elementTitle);
                }
                // KsefDepartmentValue is handed on in UserOrdinalNumber; the other fields map to
                // the element's like-named properties.
                return query.Select(x => new TradeDictionaryElement()
                {
                    Id = x.Id,
                    Title = x.Title,
                    Shortcut = x.Shortcut,
                    Description = x.Description,
                    City = x.City,
                    UserOrdinalNumber = x.KsefDepartmentValue
                })
                .ToList();
            }
        }
        #region CachedElements
        /// <summary>
        /// Units of measure, built in one of two ways. Given a positive ProductId and no IsSet=true
        /// flag, it returns that product's base unit and up to two extra units, built from its
        /// product row. Otherwise it returns the shared units-of-measure dictionary, as it also
        /// does for product type 1 unless work parameter 1206 is 1. elementId narrows either result
        /// in memory.
        /// </summary>
        private IEnumerable<DictionaryElement> GetUnitOfMeasureElements(int? elementId = null, Dictionary<string, object> serverFilterParams = null)
        {
            bool isSet = false;
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // The product path is skipped when the filters hold IsSet with a value that parses
                // as true. An absent, unparsable or false IsSet leaves isSet false and lets the
                // product path run.
                if (!(serverFilterParams?.FirstOrDefault(x => x.Key.Equals("IsSet")).Value != null && bool.TryParse(serverFilterParams?.FirstOrDefault(x => x.Key.Equals("IsSet")).Value.ToString(), out isSet) && isSet))
                {
                    // A non-empty filter dictionary must contain a ProductId key, because First
                    // throws otherwise. A ProductId that is not a positive int falls through to
                    // the shared dictionary.
                    if (serverFilterParams != null && serverFilterParams.Any())
                    {
                        if (int.TryParse(serverFilterParams.First(x => x.Key.Equals("ProductId")).Value.ToString(), out int productId) && productId > 0)
                        {
                            // Reads the product's base unit, its two optional extra units and
                            // their conversion factors; the base unit's factor is set to 1 in the
                            // query.
                            string sqlTextWH = @"SELECT * FROM
								(SELECT t.[id] as [ProductId]
                                            ,t.subtypext as [ProductType]
											,t.jm as [Jm]
											,1 as [PrzelJm]
											,t.[jmdod1] as [JmDod1]
											,t.[przeljmdod1] as [PrzelJmDod1]
											,t.[jmdod2] as [JmDod2] 
											,t.[przeljmdod2] as [PrzelJmDod2]
										FROM [HM].[TW] t
										) s";
                            // The column name is the literal key ProductId, which matches the
                            // alias in the inner SELECT, and the value is the parsed int.
                            sqlTextWH += $" WHERE {serverFilterParams.First(x => x.Key.Equals("ProductId")).Key} = {productId}";
                            var productUnits = dbContext.Database.SqlQuery<UnitsOfMeasureForProduct>(sqlTextWH).FirstOrDefault();
                            // An unknown product id returns an empty list rather than the shared
                            // dictionary.
                            if (productUnits == null)
                            {
                                return new List<DictionaryElement>();
                            }

                            #region Uwspólnienie jednostek z Handlu i Magazynu
                            // For product type 1 the shared dictionary is returned unless work
                            // parameter 1206 has numeric value 1. An absent parameter counts as
                            // not 1 through the null-conditional. Every other product type takes
                            // the per-product list.
                            if (productUnits.ProductType == 1 && workParametersRepository.GetParameterById(1206)?.NumericValue != 1)
                            {
                                // odstępstwo od zasady uogólnienia bo tutaj cały słownik jest filtrowany, jeżeli wartość uogólnienia jest False
                            }
                            else
                            {
                                #region CachedElements
                                // Ids 254, 253 and 252 and their Guids equal those of the
                                // hard-coded entries in GetUnitTypesElements, so the per-product
                                // units line up with the unit-type dictionary.
                                var cachedUnits = new List<DictionaryElement>()
                                {
                                    new DictionaryElement(){
                                        Id = 254,//00000000-0000-0000-0000-000000000000
                                        Position = 1,
                                        Title = "Ewidencyjna",
                                        Description = "",
                                        Shortcut = productUnits.Jm,
                                        IsActive = true,
                                        Guid = new Guid("00000000-0000-0000-0000-000000000000")
                                     }
                                };
                                // Extra units are added only when named, and their Description
                                // states the conversion: extra unit "box" with factor 12 and base
                                // unit "pcs" gives "1 box = 12 pcs". Positions are set per unit,
                                // so a product with only the second extra unit still gets position
                                // 3 for it.
                                if (!string.IsNullOrEmpty(productUnits.JmDod1))
                                    cachedUnits.Add(new DictionaryElement()
                                    {
                                        Id = 253, //11111111-1111-1111-1111-111111111111
                                        Position = 2,
                                        Description = $"1 {productUnits.JmDod1} = {productUnits.PrzelJmDod1} {productUnits.Jm}",
                                        Title = "Dodatkowa1",
                                        Shortcut = productUnits.JmDod1,
                                        IsActive = true,
                                        Guid = new Guid("11111111-1111-1111-1111-111111111111")
                                    });
                                if (!string.IsNullOrEmpty(productUnits.JmDod2))
                                    cachedUnits.Add(new DictionaryElement()
                                    {
                                        Id = 252,//22222222-2222-2222-2222-222222222222
                                        Position = 3,
                                        Description = $"1 {productUnits.JmDod2} = {productUnits.PrzelJmDod2} {productUnits.Jm}",
                                        Title = "Dodatkowa2",
                                        Shortcut = productUnits.JmDod2,
                                        IsActive = true,
                                        Guid = new Guid("22222222-2222-2222-2222-222222222222")
                                    });
                                #endregion
                                // With elementId 253 only the first extra unit is returned, or an
                                // empty list when the product has none.
                                return cachedUnits.Where(r => !elementId.HasValue || r.Id.Equals(elementId.Value)).ToList();
                            }
                            #endregion
                        }
                    }
                }
                // Shared units of measure: every element of the element kind with the constant
                // Guid, with columns aliased to UnitsOfMeasureElement property names.
                string sqlText = @"SELECT * FROM
	                            (SELECT e.[ElementId] as [Id]
									  ,e.[Guid]
									  ,e.[Active] as [IsActive]
									  ,e.[Description]
									  ,e.[Shortcut]
									  ,e.[Position]
								  FROM [SSCommon].[STElementKinds] k
								  JOIN [SSCommon].[STElements] e ON e.[ElementKindId] = k.[ElementKindId]
								  where k.[Guid]='c4c56d52-bf50-4344-8b23-e7a41160dc06') s";

                // Mapping and elementId filtering run in memory over every row of that kind.
                return dbContext.Database.SqlQuery<UnitsOfMeasureElement>(sqlText).Select(x => new DictionaryElement()
                {
                    Id = x.Id,
                    Guid = x.Guid,
                    IsActive = x.IsActive,
                    Description = x.Description,
                    Shortcut = x.Shortcut,
                    Position = x.Position
                })
                .Where(r => !elementId.HasValue || r.Id.Equals(elementId.Value)).ToList();
            }
        }

        /// <summary>
        /// Hard-coded discount kinds, percentage with Id 1 and amount with Id 2; no database access
        /// is involved.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDiscountKindElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Rabat procentowy", Shortcut = "Procentowy", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Rabat kwotowy", Shortcut = "Kwotowy", IsActive = true},
            };
        }

        /// <summary>
        /// Hard-coded inventory-document issue modes with Ids 0, 1 and 2, listed from automatic to
        /// manual.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoryDocumentIssueMode(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "Automatyczny tryb wystawiania dokumentów magazynowych", Shortcut = "automatyczny", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "Półautomatyczny tryb wystawiania dokumentów magazynowych", Shortcut = "półautomatyczny", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Ręczny tryb wystawiania dokumentów magazynowych", Shortcut = "ręczny", IsActive = true},
            };
        }

        /// <summary>
        /// Currencies ordered by shortcut. A non-empty title is compared with Shortcut, not Name,
        /// so a title lookup expects the currency code.
        /// </summary>
        private IEnumerable<DictionaryElement> GetCurrency(string elementTitle = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.Currencies.AsQueryable();
                if (!string.IsNullOrEmpty(elementTitle))
                {
                    query = query.Where(x => x.Shortcut == elementTitle);
                }
                return query
                    .OrderBy(r => r.Shortcut)
                    .Select(x => new TradeDictionaryElement()
                    {
                        Id = x.Id,
                        Shortcut = x.Shortcut,
                        Title = x.Name,
                        IsActive = x.IsActive
                    }).ToList();
            }
        }

        /// <summary>
        /// Iterator: the context and query open when the caller starts enumerating and close when
        /// enumeration ends or is abandoned. The synthetic "%" entry with Id 0 is yielded first,
        /// regardless of the title filter, followed by the matching currencies.
        /// </summary>
        private IEnumerable<DictionaryElement> GetCurrencyWithPercent(string elementTitle = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.Currencies.AsQueryable();
                if (!string.IsNullOrEmpty(elementTitle))
                {
                    query = query.Where(x => x.Shortcut == elementTitle);
                }
                var elems = query
                    .OrderBy(r => r.Shortcut);

                yield return new TradeDictionaryElement { Id = 0, Shortcut = "%", Title = "Obliczanie kwoty procentowej", IsActive = true };

                // ToList reads every currency before the first is yielded, so no data reader stays
                // open while the caller handles the elements.
                foreach (var elem in elems.ToList())
                {
                    yield return new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Shortcut = elem.Shortcut,
                        Title = elem.Name,
                        IsActive = elem.IsActive
                    };
                }
            }
        }

        /// <summary>
        /// Iterator over currency rates dated from two years before today onward; with an elementId
        /// only that rate, and only if it is inside the window. Currencies are loaded first, so
        /// each rate's shortcut is looked up in memory instead of by a query per rate.
        /// </summary>
        private IEnumerable<DictionaryElement> GetExchangeRates(int? elementId = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var currencies = dbContext.Currencies.ToList();
                var minDate = DateTime.Today.AddYears(-2);
                var query = dbContext.CurrencyRates.Where(r => r.Date >= minDate);
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                var elems = query.ToList();
                foreach (var elem in elems)
                {
                    // CurrencyValue2 carries the same rate value cast to decimal alongside
                    // CurrencyValue.
                    yield return new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        CurrencyId = elem.CurrencyId,
                        CurrencyDate = elem.Date,
                        CurrencyValue = elem.Value,
                        CurrencyValue2 = (decimal)elem.Value,
                        Shortcut = currencies.FirstOrDefault(c => c.Id == elem.CurrencyId).Shortcut,
                        IsActive = true
                    };
                }
            }
        }

        /// <summary>
        /// Iterator over document numerations, narrowed by id in the database when one is given.
        /// Each element carries the code of its document type, looked up in the document-type list
        /// loaded up front.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDocumentNumerations(int? elementId = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var documentTypes = dbContext.DocumentTypes.ToList();
                var query = dbContext.DocumentNumerations.AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                var elems = query.ToList();
                foreach (var numeration in elems)
                {
                    yield return new TradeDictionaryElement()
                    {
                        Id = numeration.Id,
                        Shortcut = numeration.Shortcut,
                        DocumentTypeShortcut = documentTypes.FirstOrDefault(c => c.Id == numeration.DocumentTypeId).Code,
                        IsActive = numeration.Active
                    };
                }
            }
        }

        /// <summary>
        /// Delegates to the document-type repository with the base type and the caller's filters.
        /// The Select is deferred and runs when the caller enumerates. DocumentTypeId is the
        /// numeric value of the type's enum.
        /// </summary>
        private IEnumerable<TradeDictionaryElement> GetDocumentTypes(DocumentBaseTypeEnum documentTypeName, Dictionary<string, object> serverFilterParams = null)
        {
            return documentTypeRepository.GetTargetTypes(documentTypeName, serverFilterParams)
                .Select(t => new TradeDictionaryElement { Id = t.Id, Shortcut = t.Code, DocumentTypeId = (int)t.Type, IsActive = t.Active, Title = t.Name });
        }

        /// <summary>
        /// Hard-coded product types in display order, not id order. Id.Equals receives the boxed
        /// int?, which boxes to its int value, so elementId 3 matches Id 3 and a null elementId
        /// keeps all six.
        /// </summary>
        private IEnumerable<DictionaryElement> GetProductTypesElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "artykuł", Shortcut = "artykuł", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "komplet", Shortcut = "komplet", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "usługa", Shortcut = "usługa", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "usługa marża", Shortcut = "usługa marża", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "zestaw", Shortcut = "zestaw", IsActive = true},
                new DictionaryElement(){Id = 5, Title = "opakowanie", Shortcut = "opakowanie", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Hard-coded price-translation options with Ids 0 and 2 to 5; Id 1 is not listed, so
        /// elementId 1 yields nothing.
        /// </summary>
        private IEnumerable<DictionaryElement> GetSalePriceTranslationsElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "cena zakupu i cena bazowa nie są uzgadniane", Shortcut = "cena zakupu i cena bazowa nie są uzgadniane", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "automatycznie przy każdej zmianie ceny zakupu", Shortcut = "automatycznie przy każdej zmianie ceny zakupu", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "automatyczne gdy cena zakupu większa od ceny bazowej", Shortcut = "automatyczne gdy cena zakupu większa od ceny bazowej", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "ręcznie przy każdej zmianie ceny zakupu", Shortcut = "ręcznie przy każdej zmianie ceny zakupu", IsActive = true},
                new DictionaryElement(){Id = 5, Title = "ręcznie gdy cena zakupu większa od ceny bazowej", Shortcut = "ręcznie gdy cena zakupu większa od ceny bazowej", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Price rounding steps from finest to coarsest. The ids do not follow that order: 52 and
        /// 51 are the two finest steps, and 0 to 4 cover 0,01 up to 100,00.
        /// </summary>
        private IEnumerable<DictionaryElement> GetPriceRoundingsElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 52, Title = "0,0001", Shortcut = "0,0001", IsActive = true},
                new DictionaryElement(){Id = 51, Title = "0,001", Shortcut = "0,001", IsActive = true},
                new DictionaryElement(){Id = 0, Title = "0,01", Shortcut = "0,01", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "0,1", Shortcut = "0,1", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "1,00", Shortcut = "1,00", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "10,00", Shortcut = "10,00", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "100,00", Shortcut = "100,00", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Unit types: three hard-coded entries for the base and two extra units, followed by the
        /// elements of the shared kind whose shortcut is "Jednostki dodatkowe", if that kind
        /// exists.
        /// </summary>
        private IEnumerable<DictionaryElement> GetUnitTypesElements(int? elementId = null)
        {
            var dic = new List<DictionaryElement>()
            {
                new DictionaryElement()
                {
                    Id = 254,
                    Title = "Ewidencyjna",
                    Shortcut = "Ewidencyjna",
                    IsActive = true,
                    Guid = new Guid("00000000-0000-0000-0000-000000000000")
                },
                new DictionaryElement()
                {
                    Id = 253,
                    Title = "Dodatkowa1",
                    Shortcut = "Dodatkowa1",
                    IsActive = true,
                    Guid = new Guid("11111111-1111-1111-1111-111111111111")
                },
                new DictionaryElement()
                {
                    Id = 252,
                    Title = "Dodatkowa2",
                    Shortcut = "Dodatkowa2",
                    IsActive = true,
                    Guid = new Guid("22222222-2222-2222-2222-222222222222")
                }
            };

            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var kindId = dbContext.Set<StElementKind>().FirstOrDefault(x => x.Shortcut == "Jednostki dodatkowe")?.ElementKindId;
                // kindId is null when no such kind exists; null?.CompareTo gives a null int and
                // null > 0 is false, so the database part is skipped, as it also is for a kind id
                // of zero or less.
                if (kindId?.CompareTo(0) > 0)
                {
                    var query = dbContext.STElements.AsQueryable();
                    if (elementId.HasValue)
                    {
                        query = query.Where(x => x.ElementId == elementId.Value);
                    }
                    // The database query is narrowed by elementId first, and the final Where
                    // narrows the hard-coded entries by the same id. So elementId 253 returns
                    // Dodatkowa1 plus any database element with id 253.
                    dic.AddRange(query
                        .Where(r => r.ElementKindId == kindId)
                        .Select(elem => new DictionaryElement()
                        {
                            Id = elem.ElementId,
                            Guid = elem.Guid,
                            Shortcut = elem.Shortcut,
                            IsActive = true
                        })
                        .ToList());
                }
            }

            return dic.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Product kinds read from the database, narrowed by id in SQL when one is given.
        /// </summary>
        private IEnumerable<DictionaryElement> GetProductKindsElements(int? elementId = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.ProductKinds.AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                return query.Select(elem => new TradeDictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Shortcut,
                    IsActive = elem.IsActive
                }).ToList();
            }
        }

        /// <summary>
        /// The five document-kind builders differ only in the entity type handed to
        /// GetICartIndexKindElements.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoryDocumentsElements(int? elementId = null)
        {
            return GetICartIndexKindElements<InventoryDocumentKind>(elementId);
        }

        private IEnumerable<DictionaryElement> GetSaleDocumentsElements(int? elementId = null)
        {
            return GetICartIndexKindElements<SaleDocumentKind>(elementId);
        }

        private IEnumerable<DictionaryElement> GetForeignOrderDocumentKindElements(int? elementId = null)
        {
            return GetICartIndexKindElements<ForeignOrderKind>(elementId);
        }

        private IEnumerable<DictionaryElement> GetPurchaseDocumentKindElements(int? elementId = null)
        {
            return GetICartIndexKindElements<PurchaseDocumentKind>(elementId);
        }

        private IEnumerable<DictionaryElement> GetOfferDocumentKindElements(int? elementId = null)
        {
            return GetICartIndexKindElements<OfferDocumentKind>(elementId);
        }

        /// <summary>
        /// Generic builder for any ICartIndexKind entity: Id, plus CardName as Shortcut, with each
        /// element marked active. The id filter becomes part of the SQL query.
        /// </summary>
        private IEnumerable<DictionaryElement> GetICartIndexKindElements<T>(int? elementId = null) where T : class, PrilaDex.Common.Interfaces.ICartIndexKind
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.Set<T>().AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                return query.Select(elem => new TradeDictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.CardName,
                    IsActive = true
                }).ToList();
            }
        }

        /// <summary>
        /// Hard-coded fiscal-name placeholders. Shortcut holds the token, for example #K with Id 1,
        /// and Title describes it; elementId selects one token.
        /// </summary>
        private IEnumerable<DictionaryElement> GetFiscalNameKindsElements(int? elementId)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Shortcut = "#K", Title = "Kod towaru", IsActive = true},
                new DictionaryElement(){Id = 2, Shortcut = "#N", Title = "Nazwa towaru", IsActive = true},
                new DictionaryElement(){Id = 3, Shortcut = "#s", Title = "Nazwa stawki VAT", IsActive = true},
                new DictionaryElement(){Id = 4, Shortcut = "#s+", Title = "Nazwa stawki VAT (tylko gdy stawka VAT inna niż w definicji towaru)", IsActive = true},
                new DictionaryElement(){Id = 5, Shortcut = "#S", Title = "Opis stawki VAT", IsActive = true},
                new DictionaryElement(){Id = 6, Shortcut = "#S+", Title = "Opis stawki VAT (tylko gdy stawka VAT inna niż w definicji towaru)", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Hard-coded delivery-template placeholders. Tokens are case-sensitive, so #d (Id 2) and
        /// #D (Id 3) are different entries.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDeliveryTemplateKindsElements(int? elementId)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Shortcut = "#n", Title = "Numer kolejny", IsActive = true},
                new DictionaryElement(){Id = 2, Shortcut = "#d", Title = "Dzień miesiąca", IsActive = true},
                new DictionaryElement(){Id = 3, Shortcut = "#D", Title = "Dwucyfrowy dzień miesiąca", IsActive = true},
                new DictionaryElement(){Id = 4, Shortcut = "#m", Title = "Numer miesiąca", IsActive = true},
                new DictionaryElement(){Id = 5, Shortcut = "#M", Title = "Dwucyfrowy numer miesiąca", IsActive = true},
                new DictionaryElement(){Id = 6, Shortcut = "#r", Title = "Dwucyfrowy numer roku", IsActive = true},
                new DictionaryElement(){Id = 7, Shortcut = "#R", Title = "Czterocyfrowy numer roku", IsActive = true},
                new DictionaryElement(){Id = 8, Shortcut = "#u", Title = "Skrót użytkownika", IsActive = true},
                new DictionaryElement(){Id = 9, Shortcut = "#q", Title = "Dzień roku", IsActive = true},
                new DictionaryElement(){Id = 10, Shortcut = "#Q", Title = "Trzycyfrowy dzień roku", IsActive = true},
                new DictionaryElement(){Id = 11, Shortcut = "#w", Title = "ID działu", IsActive = true},
                new DictionaryElement(){Id = 12, Shortcut = "#W", Title = "Kod działu", IsActive = true},
                new DictionaryElement(){Id = 13, Shortcut = "#k", Title = "ID FK kontrahenta", IsActive = true},
                new DictionaryElement(){Id = 14, Shortcut = "#c", Title = "Waluta", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Generic catalog builder. The parent id travels in Position, with 0 for a catalog without
        /// a parent. The id comparison is translated into SQL, where a null elementId matches every
        /// row.
        /// </summary>
        private IEnumerable<DictionaryElement> GetTradeCatalogElements<T>(int? elementId = null) where T : PrilaDex.Common.Interfaces.Entities.CardIndexCatalog
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.Set<T>()
                    .Where(r => elementId == null || r.Id == elementId)
                    .Select(elem => new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Position = elem.ParentId ?? 0,
                        Title = elem.Name,
                        IsActive = true
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// VAT rates ordered by OrderNumber. Active, NP and RR state are read from bits of Flag
        /// using the VatRate constants. An absent DateFrom or DateTo becomes DateTime.MinValue or
        /// MaxValue, so an open-ended rate compares as valid at any date on that side.
        /// </summary>
        private IEnumerable<DictionaryElement> GetVatRatesElements(int? elementId = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.VatRates.AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(r => r.Id.Equals(elementId.Value));
                }
                return query
                    .OrderBy(r => r.OrderNumber)
                    .Select(elem => new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Shortcut = elem.Name,
                        Title = elem.Description,
                        CurrencyValue = elem.Value,
                        IsActive = (elem.Flag & VatRate.ActiveFlag) != 0,
                        DateFrom = elem.DateFrom ?? DateTime.MinValue,
                        DateTo = elem.DateTo ?? DateTime.MaxValue,
                        IsNp = (elem.Flag & VatRate.NPFlag) != 0,
                        IsRR = (elem.Flag & VatRate.RRFlag) != 0,
                        IsZero = elem.Type == StVatType.vatEur0 // Dla jednoznaczności czy VatRate ma flagę VAT Zero
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Posting parameters are the rows with super 9144, listed by shortcut. Title repeats the
        /// shortcut, and bit 128 of Flag marks an entry active. The same super value raises the
        /// ProductPostingParameter event in GetTradeDictionariesShortcuts.
        /// </summary>
        private IEnumerable<DictionaryElement> GetProductPostingParameter(int? elementId = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.Set<PostingParameter>().Where(x => x.Super == 9144);
                return query
                    .OrderBy(r => r.Shortcut)
                    .Select(elem => new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Shortcut = elem.Shortcut,
                        Title = elem.Shortcut,
                        IsActive = (elem.Flag & 128) != 0
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Inventories from the repository: all of them without a userId, otherwise only that
        /// user's. The cast to Func selects the LINQ-to-objects Select, so filtering and mapping
        /// are deferred until the caller enumerates. Bit 128 of Flag marks an inventory active.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoriesElements(int? elementId = null, int? userId = null)
        {
            return (!userId.HasValue ? inventoryRepository.GetAll() : inventoryRepository.GetAllUserInventories(userId.Value)).Where(r => !elementId.HasValue || r.Id.Equals(elementId.Value)).Select((Func<Inventory, DictionaryElement>)(elem =>
                new InventoriesDictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Shortcut,
                    Title = elem.Name,
                    IsSubDepartment = elem.IsSubDepartment,
                    IsActive = (elem.Flag & 128) != 0
                }));
        }

        /// <summary>
        /// Departments with a per-user access flag. Every department is returned, not just
        /// accessible ones; UserHasAccess is true where a user-department link exists. Id filtering
        /// and sorting by shortcut happen in memory after the SQL runs.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDepartmentsElements(int? elementId, int? userId)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // A null userId becomes 0 so the SQL parameter has a value; departments are then
                // marked accessible only if a link row for user id 0 exists.
                userId = userId ?? 0;
                // ISNUMERIC returns 0 for the NULL the left join leaves when no link matches, so
                // the cast gives false. flag&16 cast to bit gives IsSubDepartment. The column
                // names must match DepartmentWithUserAccess, which SqlQuery fills by name.
                var query = dbContext.Database.SqlQuery< DepartmentWithUserAccess >(
						@"SELECT Id, IsActive, CAST(flag&16 as bit) as IsSubDepartment, Shortcut, [Name], PaymentRegister, PaymentForm, CAST(ISNUMERIC(u.UserId) as bit) AS UserHasAccess
					FROM [HM].[DepartmentView] d LEFT OUTER JOIN [HM].[UserDepartmentView] u ON d.id = u.DepartmentId AND UserId = @userId"
                        , new SqlParameter( "@userId", userId )
					)
						.AsQueryable();
                if (elementId.HasValue)
                {
                    query = query.Where(x => x.Id == elementId.Value);
                }
                // A null PaymentRegister becomes 0 in RegistryType, while PaymentForm passes
                // unchanged into PaymentFormId.
                return query
                    .OrderBy(r => r.Shortcut)
                    .Select(dep => new DepartmentsDictionaryElement()
                    {
                        Id = dep.Id,
                        IsActive = dep.IsActive,
                        IsSubDepartment = dep.IsSubDepartment,
                        Shortcut = dep.Shortcut,
                        Title = dep.Name,
                        RegistryType = dep.PaymentRegister ?? 0,
                        PaymentFormId = dep.PaymentForm,
                        UserHasAccess = dep.UserHasAccess
                    }).ToList();
            }
        }

        /// <summary>
        /// These three wrappers each bind one dictionary to an AccountingSchemeOwnerName value,
        /// whose integer is compared with the scheme's DocumentTypeId.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoryAccountingPatternElements(string elementTitle = null)
        {
            return GetAccountingPatternElements(AccountingSchemeOwnerName.Magazyn, elementTitle);
        }

        private IEnumerable<DictionaryElement> GetSaleAccountingPatternElements(string elementTitle = null)
        {
            return GetAccountingPatternElements(AccountingSchemeOwnerName.Sprzedaż, elementTitle);
        }

        private IEnumerable<DictionaryElement> GetPurchaseAccountingPatternElements(string elementTitle = null)
        {
            return GetAccountingPatternElements(AccountingSchemeOwnerName.Zakup, elementTitle);
        }

        /// <summary>
        /// Accounting schemes for one owner, ordered by shortcut. A non-empty title filters on
        /// Shortcut; Title repeats Shortcut and Description holds Name.
        /// </summary>
        private IEnumerable<DictionaryElement> GetAccountingPatternElements(AccountingSchemeOwnerName accountingSchemeOwnerName, string elementTitle = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var query = dbContext.Set<AccountingScheme>().Where(x => x.DocumentTypeId == (int) accountingSchemeOwnerName);
                if (!string.IsNullOrEmpty(elementTitle))
                {
                    query = query.Where(x => x.Shortcut == elementTitle);
                }
                return query
                    .OrderBy(r => r.Shortcut)
                    .Select(elem => new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Shortcut = elem.Shortcut,
                        Title = elem.Shortcut,
                        Description = elem.Name,
                        DocumentTypeId = elem.DocumentTypeId,
                        IsActive = elem.IsActive
                    }).ToList();

            }
        }
        /// <summary>
        /// Hard-coded correction types with Ids 0 to 3, the last entry covering all types.
        /// </summary>
        private IEnumerable<DictionaryElement> GetCorrectionTypeElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "Z asortymentem", Shortcut = "z asortymentem", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "Ze stawką VAT", Shortcut = "ze stawką vat", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Z dokumentu", Shortcut = "z dokumentu", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "Wszystkie", Shortcut = "wszystkie", IsActive = true}
            };
        }

        /// <summary>
        /// In this list and the next two the ids are not consecutive (1, 2, 4 here; 1, 4, 8 for
        /// payment amount; 1, 2, 4 for breakdown), so an element's position is not its id.
        /// </summary>
        private IEnumerable<DictionaryElement> GetAdvanceInvoiceDescriptionType(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Zgodnie z pozycjami zamówienia", Shortcut = "Zgodnie z pozycjami zamówienia", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Pozycje według stawek VAT", Shortcut = "Pozycje według stawek VAT", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "Treść ogólna", Shortcut = "Treść ogólna", IsActive = true}
            };
        }

        private IEnumerable<DictionaryElement> GetAdvanceInvoicePaymentAmount(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Kwota nierozliczona zaliczkami", Shortcut = "Kwota nierozliczona zaliczkami", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "Deklarowana kwota", Shortcut = "Deklarowana kwota", IsActive = true},
                new DictionaryElement(){Id = 8, Title = "Wartość wybranych pozycji", Shortcut = "Wartość wybranych pozycji", IsActive = true}
            };
        }

        private IEnumerable<DictionaryElement> GetAdvanceInvoicePaymentBreakdown(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Rozbij proporcjonalnie wg stawek VAT", Shortcut = "Rozbij proporcjonalnie wg stawek VAT", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Rozbij proporcjonalnie pomiędzy pozycje", Shortcut = "Rozbij proporcjonalnie pomiędzy pozycje", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "Nie rozbijaj kwoty (bez pozycji)", Shortcut = "Nie rozbijaj kwoty (bez pozycji)", IsActive = true}
            };
        }

        /// <summary>
        /// Hard-coded reservation types, with Id 0 for no reservation, 1 for quantity-based and 2
        /// for delivery-specific.
        /// </summary>
        private IEnumerable<DictionaryElement> GetWarehouseReservationTypeElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "Brak rezerwacji", Shortcut = "brak rezerwacji", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "Ilościowa", Shortcut = "ilościowa", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Ze wskazaniem dostaw", Shortcut = "ze wskazaniem dostaw", IsActive = true}
            };
        }

        /// <summary>
        /// Hard-coded registration methods with Ids 1 and 2.
        /// </summary>
        private IEnumerable<DictionaryElement> GetRegisterMethodElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Memoriałowo", Shortcut = "Memoriałowo", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Kasowo", Shortcut = "Kasowo", IsActive = true}
            };
        }

        /// <summary>
        /// Hard-coded VAT calculation methods with Ids 0 and 1.
        /// </summary>
        private IEnumerable<DictionaryElement> GetCalculateVatMethodElements(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Title = "Iloczynowy", Shortcut = "Iloczynowy", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "Sumacyjny", Shortcut = "Sumacyjny", IsActive = true}
            };
        }
        /// <summary>
        /// Hard-coded document templates grouped by DocumentTypeId: the first group uses
        /// IdZeroDocumentTemplateOffset (100), later groups 101 to 105 and 109. Template ids are
        /// unique but unordered, and elementId picks one template; for example, 68 returns the
        /// first entry of the 101 group.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDocumentTemplateElements(int? elementId = null)
        {
            return new[]
            {
                new TradeDictionaryElement(){Id = 40, Shortcut = "Faktura VAT", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura VAT", IsActive = true},
                new TradeDictionaryElement(){Id = 42, Shortcut = "Rachunek uproszczony", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek uproszczony", IsActive = true},
                new TradeDictionaryElement(){Id = 50, Shortcut = "Paragon", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Paragon", IsActive = true},
                new TradeDictionaryElement(){Id = 101, Shortcut = "Faktura VAT w walucie", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura VAT w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 41, Shortcut = "Faktura korygująca VAT", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura korygująca VAT", IsActive = true},
                new TradeDictionaryElement(){Id = 43, Shortcut = "Rachunek korygujący VAT", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek korygujący VAT", IsActive = true},
                new TradeDictionaryElement(){Id = 51, Shortcut = "Paragon korygujący", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Paragon korygujący", IsActive = true},
                new TradeDictionaryElement(){Id = 102, Shortcut = "Faktura korygująca w walucie", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura korygująca w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 79, Shortcut = "Rachunek", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek", IsActive = true},
                new TradeDictionaryElement(){Id = 46, Shortcut = "Dokument eksportowy", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Dokument eksportowy", IsActive = true},
                new TradeDictionaryElement(){Id = 80, Shortcut = "Rachunek korygujący", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek korygujący", IsActive = true},
                new TradeDictionaryElement(){Id = 45, Shortcut = "Dokument eksportowy korygujący", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Dokument eksportowy korygujący", IsActive = true},
                new TradeDictionaryElement(){Id = 114, Shortcut = "Wewnątrzwspólnotowa dostawa towaru", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Wewnątrzwspólnotowa dostawa towaru", IsActive = true},
                new TradeDictionaryElement(){Id = 120, Shortcut = "Wewnątrzwspólnotowa dostawa korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Wewnątrzwspólnotowa dostawa korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 116, Shortcut = "Faktura wewnętrzna (sprzedaży)", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura wewnętrzna (sprzedaży)", IsActive = true},
                new TradeDictionaryElement(){Id = 118, Shortcut = "Faktura korygująca wewnętrzna(sprzedaży)", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura korygująca wewnętrzna(sprzedaży)", IsActive = true},
                new TradeDictionaryElement(){Id = 126, Shortcut = "Rachunek sprzedaży w walucie", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek sprzedaży w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 127, Shortcut = "Rachunek sprzedaży w walucie korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Rachunek sprzedaży w walucie korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 134, Shortcut = "Kontrakt sprzedaży", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Kontrakt sprzedaży", IsActive = true},
                new TradeDictionaryElement(){Id = 135, Shortcut = "Kontrakt sprzedaży korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Kontrakt sprzedaży korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 150, Shortcut = "Kontrakt sprzedaży w walucie", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Kontrakt sprzedaży w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 151, Shortcut = "Kontrakt sprzedaży w walucie korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Kontrakt sprzedaży w walucie korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 136, Shortcut = "Zaliczka sprzedaży", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Zaliczka sprzedaży", IsActive = true},
                new TradeDictionaryElement(){Id = 137, Shortcut = "Zaliczka sprzedaży korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Zaliczka sprzedaży korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 152, Shortcut = "Zaliczka sprzedaży w walucie", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Zaliczka sprzedaży w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 153, Shortcut = "Zaliczka sprzedaży w walucie korekta", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Zaliczka sprzedaży w walucie korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 125, Shortcut = "Faktura marża korekta XML", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura marża korekta XML", IsActive = true},
                new TradeDictionaryElement(){Id = 124, Shortcut = "Faktura marża", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Faktura marża", IsActive = true},
                new TradeDictionaryElement(){Id = 154, Shortcut = "Raport okresowy", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Raport okresowy", IsActive = true},
                new TradeDictionaryElement(){Id = 155, Shortcut = "Raport okresowy dla korekt", DocumentTypeId = IdZeroDocumentTemplateOffset, Title = "Raport okresowy dla korekt", IsActive = true},
                new TradeDictionaryElement(){Id = 68, Shortcut = "Faktura VAT zakupu", DocumentTypeId = 101, Title = "Faktura VAT zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 70, Shortcut = "Rachunek uproszczony zakupu", DocumentTypeId = 101, Title = "Rachunek uproszczony zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 99, Shortcut = "Faktura VAT RR", DocumentTypeId = 101, Title = "Faktura VAT RR", IsActive = true},
                new TradeDictionaryElement(){Id = 106, Shortcut = "Faktura VAT MP", DocumentTypeId = 101, Title = "Faktura VAT MP", IsActive = true},
                new TradeDictionaryElement(){Id = 69, Shortcut = "Faktura korygująca VAT zakupu", DocumentTypeId = 101, Title = "Faktura korygująca VAT zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 71, Shortcut = "Rachunek korygujący VAT zakupu", DocumentTypeId = 101, Title = "Rachunek korygujący VAT zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 100, Shortcut = "Faktura korygująca VAT RR", DocumentTypeId = 101, Title = "Faktura korygująca VAT RR", IsActive = true},
                new TradeDictionaryElement(){Id = 107, Shortcut = "Faktura korygująca VAT MP", DocumentTypeId = 101, Title = "Faktura korygująca VAT MP", IsActive = true},
                new TradeDictionaryElement(){Id = 97, Shortcut = "Rachunek zakupu", DocumentTypeId = 101, Title = "Rachunek zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 72, Shortcut = "Dokument importowy", DocumentTypeId = 101, Title = "Dokument importowy", IsActive = true},
                new TradeDictionaryElement(){Id = 98, Shortcut = "Rachunek korygujący zakupu", DocumentTypeId = 101, Title = "Rachunek korygujący zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 73, Shortcut = "Dokument importowy korygujący", DocumentTypeId = 101, Title = "Dokument importowy korygujący", IsActive = true},
                new TradeDictionaryElement(){Id = 128, Shortcut = "Faktura zaliczkowa zakupu", DocumentTypeId = 101, Title = "Faktura zaliczkowa zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 113, Shortcut = "Faktura korygująca zaliczkowa zakupu", DocumentTypeId = 101, Title = "Faktura korygująca zaliczkowa zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 115, Shortcut = "Faktura nabycia", DocumentTypeId = 101, Title = "Faktura nabycia", IsActive = true},
                new TradeDictionaryElement(){Id = 121, Shortcut = "Faktura nabycia korekta", DocumentTypeId = 101, Title = "Faktura nabycia korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 117, Shortcut = "Faktura wewnętrzna (zakupu)", DocumentTypeId = 101, Title = "Faktura wewnętrzna (zakupu)", IsActive = true},
                new TradeDictionaryElement(){Id = 119, Shortcut = "Faktura korygująca wewnętrzna (zakupu)", DocumentTypeId = 101, Title = "Faktura korygująca wewnętrzna (zakupu)", IsActive = true},
                new TradeDictionaryElement(){Id = 138, Shortcut = "Faktura VAT zakupu w walucie", DocumentTypeId = 101, Title = "Faktura VAT zakupu w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 139, Shortcut = "Faktura VAT zakupu w walucie - korekta", DocumentTypeId = 101, Title = "Faktura VAT zakupu w walucie - korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 74, Shortcut = "Przychód wewnętrzny", DocumentTypeId = 102, Title = "Przychód wewnętrzny", IsActive = true},
                new TradeDictionaryElement(){Id = 76, Shortcut = "Rozchód wewnętrzny", DocumentTypeId = 102, Title = "Rozchód wewnętrzny", IsActive = true},
                new TradeDictionaryElement(){Id = 82, Shortcut = "Przesunięcie MM+", DocumentTypeId = 102, Title = "Przesunięcie MM+", IsActive = true},
                new TradeDictionaryElement(){Id = 84, Shortcut = "Przesunięcie MM-", DocumentTypeId = 102, Title = "Przesunięcie MM-", IsActive = true},
                new TradeDictionaryElement(){Id = 90, Shortcut = "Korekta wartości magazynu", DocumentTypeId = 102, Title = "Korekta wartości magazynu", IsActive = true},
                new TradeDictionaryElement(){Id = 91, Shortcut = "Przecena wartości magazynu", DocumentTypeId = 102, Title = "Przecena wartości magazynu", IsActive = true},
                new TradeDictionaryElement(){Id = 75, Shortcut = "Przychód wewnętrzny korekta", DocumentTypeId = 102, Title = "Przychód wewnętrzny korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 77, Shortcut = "Rozchód wewnętrzny korekta", DocumentTypeId = 102, Title = "Rozchód wewnętrzny korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 83, Shortcut = "Przesunięcie MM+ korekta", DocumentTypeId = 102, Title = "Przesunięcie MM+ korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 85, Shortcut = "Przesunięcie MM- korekta", DocumentTypeId = 102, Title = "Przesunięcie MM- korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 78, Shortcut = "Wydanie z magazynu", DocumentTypeId = 102, Title = "Wydanie z magazynu", IsActive = true},
                new TradeDictionaryElement(){Id = 89, Shortcut = "Przyjęcie do magazynu", DocumentTypeId = 102, Title = "Przyjęcie do magazynu", IsActive = true},
                new TradeDictionaryElement(){Id = 88, Shortcut = "Wydanie z magazynu korekta", DocumentTypeId = 102, Title = "Wydanie z magazynu korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 81, Shortcut = "Przyjęcie do magazynu korekta", DocumentTypeId = 102, Title = "Przyjęcie do magazynu korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 129, Shortcut = "Wydanie do produkcji", DocumentTypeId = 102, Title = "Wydanie do produkcji", IsActive = true},
                new TradeDictionaryElement(){Id = 130, Shortcut = "Wydanie do produkcji korekta", DocumentTypeId = 102, Title = "Wydanie do produkcji korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 131, Shortcut = "Przyjęcie z produkcji", DocumentTypeId = 102, Title = "Przyjęcie z produkcji", IsActive = true},
                new TradeDictionaryElement(){Id = 132, Shortcut = "Przyjęcie z produkcji korekta", DocumentTypeId = 102, Title = "Przyjęcie z produkcji korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 60, Shortcut = "Wpłata gotówkowa", DocumentTypeId = 103, Title = "Wpłata gotówkowa", IsActive = true},
                new TradeDictionaryElement(){Id = 61, Shortcut = "Wypłata gotówkowa", DocumentTypeId = 103, Title = "Wypłata gotówkowa", IsActive = true},
                new TradeDictionaryElement(){Id = 62, Shortcut = "Wpłata bankowa", DocumentTypeId = 103, Title = "Wpłata bankowa", IsActive = true},
                new TradeDictionaryElement(){Id = 63, Shortcut = "Wypłata bankowa", DocumentTypeId = 103, Title = "Wypłata bankowa", IsActive = true},
                new TradeDictionaryElement(){Id = 64, Shortcut = "Wpłata inna", DocumentTypeId = 103, Title = "Wpłata inna", IsActive = true},
                new TradeDictionaryElement(){Id = 65, Shortcut = "Wypłata inna", DocumentTypeId = 103, Title = "Wypłata inna", IsActive = true},
                new TradeDictionaryElement(){Id = 66, Shortcut = "Wpłata wewnętrzna", DocumentTypeId = 103, Title = "Wpłata wewnętrzna", IsActive = true},
                new TradeDictionaryElement(){Id = 67, Shortcut = "Wypłata wewnętrzna", DocumentTypeId = 103, Title = "Wypłata wewnętrzna", IsActive = true},
                new TradeDictionaryElement(){Id = 58, Shortcut = "Należność", DocumentTypeId = 103, Title = "Należność", IsActive = true},
                new TradeDictionaryElement(){Id = 59, Shortcut = "Zobowiązanie", DocumentTypeId = 103, Title = "Zobowiązanie", IsActive = true},
                new TradeDictionaryElement(){Id = 110, Shortcut = "Raport płatności", DocumentTypeId = 103, Title = "Raport płatności", IsActive = true},
                new TradeDictionaryElement(){Id = 86, Shortcut = "Zamówienie obce", DocumentTypeId = 104, Title = "Zamówienie obce", IsActive = true},
                new TradeDictionaryElement(){Id = 103, Shortcut = "Zamówienie obce w walucie", DocumentTypeId = 104, Title = "Zamówienie obce w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 87, Shortcut = "Zamówienie własne", DocumentTypeId = 105, Title = "Zamówienie własne", IsActive = true},
                new TradeDictionaryElement(){Id = 104, Shortcut = "Zamówienie własne w walucie", DocumentTypeId = 105, Title = "Zamówienie własne w walucie", IsActive = true},
                new TradeDictionaryElement(){Id = 111, Shortcut = "Kontrakt zakupu", DocumentTypeId = 105, Title = "Kontrakt zakupu", IsActive = true},
                new TradeDictionaryElement(){Id = 123, Shortcut = "Kontrakt zaliczkowy zakupu korekta", DocumentTypeId = 105, Title = "Kontrakt zaliczkowy zakupu korekta", IsActive = true},
                new TradeDictionaryElement(){Id = 133, Shortcut = "Zlecenie produkcyjne", DocumentTypeId = 109, Title = "Zlecenie produkcyjne", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Hard-coded base document types with Ids 0 to 5 and 7; Id 6 is not listed, so elementId 6
        /// yields nothing.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDocumentBaseTypesElements(int? elementId)
        {
            return new[]
            {
                new DictionaryElement(){Id = 0, Shortcut = "Dokumenty sprzedaży", Title = "Dokumenty sprzedaży", IsActive = true},
                new DictionaryElement(){Id = 1, Shortcut = "Dokumenty zakupu", Title = "Dokumenty zakupu", IsActive = true},
                new DictionaryElement(){Id = 2, Shortcut = "Dokumenty magazynowe", Title = "Dokumenty magazynowe", IsActive = true},
                new DictionaryElement(){Id = 3, Shortcut = "Dokumenty płatności", Title = "Dokumenty płatności", IsActive = true},
                new DictionaryElement(){Id = 4, Shortcut = "Zamówienia obce", Title = "Zamówienia obce", IsActive = true},
                new DictionaryElement(){Id = 5, Shortcut = "Zamówienia własne", Title = "Zamówienia własne", IsActive = true},
                new DictionaryElement(){Id = 7, Shortcut = "Zlecenia", Title = "Zlecenia", IsActive = true}
            }.Where(r => !elementId.HasValue || r.Id.Equals(elementId));
        }

        /// <summary>
        /// Hard-coded recurring-invoice intervals, Ids 1 to 5, covering month-based, weekly and
        /// yearly choices.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInvoiceTemplateInterval(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Miesiąc (wskazany dzień)", Shortcut = "Miesiąc (wskazany dzień)", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Miesiąc (pierwszego dnia)", Shortcut = "Miesiąc (pierwszego dnia)", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "Miesiąc (ostatniego dnia)", Shortcut = "Miesiąc (ostatniego dnia)", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "Tydzień", Shortcut = "Tydzień", IsActive = true},
                new DictionaryElement(){Id = 5, Title = "Rok (wskazany dzień)", Shortcut = "Rok (wskazany dzień)", IsActive = true},
            };
        }

        /// <summary>
        /// Hard-coded e-mail sending choices listed in the order 2, 1, 0, with Id 0 as the default
        /// option.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInvoiceTemplateEmailSendingOption(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 2, Title = "Wyślij", Shortcut = "Wyślij", IsActive = true},
                new DictionaryElement(){Id = 1, Title = "Nie wysyłaj", Shortcut = "Nie wysyłaj", IsActive = true},
                new DictionaryElement(){Id = 0, Title = "Domyślnie", Shortcut = "Domyślnie", IsActive = true},
            };
        }

        /// <summary>
        /// Hard-coded tokens for recurring invoice texts: month tokens with -1, 0 and +1 offsets in
        /// numeric (#M) and spelled-out (#MS) form, and year tokens #R with the same offsets.
        /// </summary>
        private IEnumerable<DictionaryElement> GetRecurringInvoiceDictionary(int? elementId = null)
        {
            return new[]
            {
                new DictionaryElement(){Id = 1, Title = "Miesiąc wystawienia faktury - 1", Shortcut = "#M-1", IsActive = true},
                new DictionaryElement(){Id = 2, Title = "Miesiąc wystawienia faktury", Shortcut = "#M", IsActive = true},
                new DictionaryElement(){Id = 3, Title = "Miesiąc wystawienia faktury +1", Shortcut = "#M+1", IsActive = true},
                new DictionaryElement(){Id = 4, Title = "Miesiąc wystawienia faktury - 1 słownie", Shortcut = "#MS-1", IsActive = true},
                new DictionaryElement(){Id = 5, Title = "Miesiąc wystawienia faktury słownie", Shortcut = "#MS", IsActive = true},
                new DictionaryElement(){Id = 6, Title = "Miesiąc wystawienia faktury +1 słownie", Shortcut = "#MS+1", IsActive = true},
                new DictionaryElement(){Id = 7, Title = "Poprzedni rok", Shortcut = "#R-1", IsActive = true},
                new DictionaryElement(){Id = 8, Title = "Bieżący rok", Shortcut = "#R", IsActive = true},
                new DictionaryElement(){Id = 9, Title = "Następny rok", Shortcut = "#R+1", IsActive = true}
            };
        }

        /// <summary>
        /// Each description dictionary only chooses the DocumentsTypesDescriptionsEnum value passed
        /// to GetBaseDocumentDescriptions.
        /// </summary>
        private IEnumerable<DictionaryElement> GetSaleDocumentDescriptions()
        {
            return GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum.SaleDocumentDescriptions);
        }
        private IEnumerable<DictionaryElement> GetForeignOrderDocumentDescriptions()
        {
            return GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum.ForeignOrderDocumentDescriptions);
        }

        /// <summary>
        /// Merges release and receipt descriptions into one list, tagging each element with
        /// IsRelease. Both lists are materialised first: the source is an iterator that builds new
        /// objects on every enumeration, so tags set without ToList would be lost.
        /// </summary>
        private IEnumerable<DictionaryElement> GetInventoryDocumentDescriptions()
        {
            var releaseDoc = GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum.InventoryReleaseDocumentDescriptions)
                .ToList();
            // The Cast succeeds because GetBaseDocumentDescriptions yields only
            // TradeDictionaryElement objects.
            releaseDoc.Cast<TradeDictionaryElement>().ForEach(i => i.IsRelease = true);
            var receiptDoc = GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum.InventoryReceiptDocumentDescriptions)
                .ToList();
            receiptDoc.Cast<TradeDictionaryElement>().ForEach(i => i.IsRelease = false);
            // Union keeps release entries before receipt entries and drops any element equal to an
            // earlier one under the element type's equality.
            return releaseDoc.Union(receiptDoc).ToList();

        }
        private IEnumerable<DictionaryElement> GetSaleDocumentCorrectionDescriptions()
        {
            return GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum.SaleDocumentCorrectionDescriptions);
        }

        /// <summary>
        /// Iterator over one document type's descriptions, ordered by text, with the text used as
        /// both Shortcut and Title. The context opens on first enumeration and closes when
        /// enumeration ends.
        /// </summary>
        private IEnumerable<DictionaryElement> GetBaseDocumentDescriptions(DocumentsTypesDescriptionsEnum documentsType)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // Both enums are converted to int for the comparison, so the two enum types only
                // need matching numeric values.
                var descriptions = dbContext.DocumentsTypesDescriptionss
                    .Where(r => (int)r.IdDocumentType == (int)documentsType)
                    .OrderBy(r => r.Description);

                foreach (var description in descriptions.ToList())
                {
                    yield return new TradeDictionaryElement()
                    {
                        Id = description.Id,
                        Shortcut = description.Description,
                        Title = description.Description,
                        IsActive = true
                    };
                }
            }
        }

        /// <summary>
        /// Payment registries of a department that the current user is also linked to. The
        /// department id comes from a DepartmentId entry, or from the value of a lone entry that is
        /// neither Id nor DepartmentId. An Id entry names a document whose own registry is added.
        /// With no department, no document and no elementId, the result is empty.
        /// </summary>
        private IEnumerable<TradeDictionaryElement> GetDepartmentPaymentRegistries(int? elementId = null, Dictionary<string, object> serverFilterParams = null)
        {
            // Example: {"DepartmentId": 3, "Id": 15} gives departmentId 3 and docId 15. A lone
            // {"": 7}, as GetElement passes with filterId 7, gives departmentId 7. Anything else
            // gives 0. int.Parse throws on non-numeric text.
            var departmentId = serverFilterParams?.ContainsKey("DepartmentId") == true ? int.Parse(serverFilterParams?.First(x => x.Key == "DepartmentId").Value.ToString()) :
                (serverFilterParams?.Count == 1 && serverFilterParams?.ContainsKey("Id") == false && serverFilterParams?.ContainsKey("DepartmentId") == false ? int.Parse(serverFilterParams.First().Value.ToString()) : 0);

            var docId = serverFilterParams?.ContainsKey("Id") == true ? int.Parse(serverFilterParams?.First(x => x.Key == "Id").Value.ToString()) : 0;
            // An elementId alone is enough to continue; the department join then compares against
            // id 0.
            if (departmentId <= 0 && docId <= 0 && !elementId.HasValue)
            {
                return Enumerable.Empty<TradeDictionaryElement>();
            }

            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // sqlWhText is kept without joins so the optional UNION below can select a
                // registry without the department and user links.
                var sqlWhText = " SELECT Registry.id, Registry.Code, Registry.Name, Registry.RegistryType FROM HM.Registry ";
                var sqlText = sqlWhText;
                // Oddział
                sqlText += $" INNER JOIN HM.ZZ AS ZZ1 ON ZZ1.typ = 106 AND ZZ1.baza1 = 20 AND ZZ1.id1 = {departmentId} AND ZZ1.baza2 = 20 AND ZZ1.id2 = Registry.id ";
                // Użytkownik
                sqlText += $" INNER JOIN HM.ZZ AS ZZ2 ON ZZ2.typ = 100 AND ZZ2.baza1 = 20 AND ZZ2.id1 = Registry.id AND ZZ2.baza2 = 20 AND ZZ2.id2 = {loginService.CurrentUser.Id} ";
                // WHERE
                sqlText += $" WHERE Registry.VatRegister = 0 AND Registry.Active = 1 ";
                // A given elementId takes precedence over docId, so no UNION is added when both
                // are present.
                if (elementId.HasValue)
                {
                    sqlText += $" AND Registry.id = {elementId} ";
                }
                else if (docId > 0)
                {
                    // The UNION adds the registry stored in the document's plattyp, provided the
                    // document has bufor = 0. It is added even if that registry is inactive, a VAT
                    // register, or not linked to the department and user. UNION also drops it when
                    // the first part already returned it.
                    sqlText = $"{ sqlText } UNION { sqlWhText } WHERE Registry.id = ( SELECT plattyp FROM HM.DK WHERE id = {docId} AND bufor = 0 ) ";
                }                

                // SqlQuery maps id, Code, Name and RegistryType by name onto
                // DepartmentPaymentRegistries; both halves of a UNION select exactly these four
                // columns.
                return dbContext.Database.SqlQuery<DepartmentPaymentRegistries>(sqlText).Select(x => new TradeDictionaryElement()
                {
                    Id = x.id,
                    Shortcut = x.Code,
                    Description = x.Name,
                    RegistryType = x.RegistryType
                })
                .ToList();
            }
        }

        private IEnumerable<TradeDictionaryElement> GetCurrentUserPaymentRegistries(Dictionary<string, object> serverFilterParams = null)
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                var sqlWhText = " SELECT Registry.id, Registry.Code, Registry.Name, Registry.RegistryType FROM HM.Registry ";
                var sqlText = sqlWhText;
                var sqlParameters = new List<object>();
                // Użytkownik
                sqlText += $" INNER JOIN HM.ZZ AS ZZ2 ON ZZ2.typ = 100 AND ZZ2.baza1 = 20 AND ZZ2.id1 = Registry.id AND ZZ2.baza2 = 20 AND ZZ2.id2 = {loginService.CurrentUser.Id} ";
                // WHERE
                sqlText += $" WHERE Registry.VatRegister = 0 AND Registry.Active = 1 ";
                if (serverFilterParams?.ContainsKey("Id") == true)
                {
                    var docId = serverFilterParams?.First(x => x.Key == "Id").Value;
                    sqlText = $"{ sqlText } UNION { sqlWhText } WHERE Registry.id = (SELECT PaymentRegistryId FROM HM.OfferDocumentKinds WHERE Id = @docId ) ";
                    sqlParameters.Add(new SqlParameter("docId", docId ?? DBNull.Value));
                }

                return dbContext.Database.SqlQuery<DepartmentPaymentRegistries>(sqlText, sqlParameters.ToArray()).Select(x => new TradeDictionaryElement()
                {
                    Id = x.id,
                    Shortcut = x.Code,
                    Description = x.Name,
                    RegistryType = x.RegistryType
                })
                .ToList();
            }
        }

        public IEnumerable<TradeDictionaryElement> GetContactorBankAccounts(Dictionary<string, object> serverFilterParams = null)
        {
            // A null filter dictionary, or a ContractorId of -1, yields an empty result. A
            // non-null dictionary must contain ContractorId, because its indexer throws for an
            // absent key.
            var contactorId = Convert.ToInt32(serverFilterParams?["ContractorId"] ?? -1 );
            if (contactorId == -1)
            {
                return Enumerable.Empty<TradeDictionaryElement>();
            }

            using (TradeDbContext dbContext = new TradeDbContext())
            {
                // Accounts come from the injected repository. Title states whether the account is
                // in the taxpayer registry, and an absent verification date becomes
                // default(DateTime).
                return contractorBankAccountRepository.GetBankAccounts(contactorId).Select(b => new TradeDictionaryElement
                {
                    Id = b.Id,
                    Shortcut = b.AccountNo,
                    Title = b.IsInTaxPayerRegistry ? "zweryfikowany" : "niezweryfikowany",
                    Date = b.VerificationDate ?? default,
                    IsDefault = b.IsDefault
                })
                .ToList();
            }
        }

        /// <summary>
        /// Reads tags for one owner type through a parameterised query. The Id and Value columns
        /// are aliased to TradeDictionaryElement property names because SqlQuery fills the element
        /// by name.
        /// </summary>
        private IEnumerable<TradeDictionaryElement> GetTags(string ownerType)
        {
            const string sqlText = "SELECT [Id] AS [Id], [Value] AS [Shortcut]  FROM [Common].[Tags] WHERE [OwnerType] = @ownerType";

            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.Database.SqlQuery<TradeDictionaryElement>(sqlText, new SqlParameter("ownerType", ownerType)).ToList();
            }
        }

        /// <summary>
        /// Offer-document statuses with id, name as Title and the active flag; there is no id
        /// filter, so the whole set is returned.
        /// </summary>
        private IEnumerable<TradeDictionaryElement> GetOfferDocumentStatuses<offerDocumentStatus>()
        {
            using (TradeDbContext dbContext = new TradeDbContext())
            {
                return dbContext.Set<OfferDocumentStatus>()
                    .Select(elem => new TradeDictionaryElement()
                    {
                        Id = elem.Id,
                        Title = elem.Name,
                        IsActive = elem.IsActive
                    })
                    .ToList();
            }
        }

        #endregion

        /// <summary>
        /// Dispose pattern: with disposing true it disposes basUpdateHelper, which ends update
        /// notifications to OnBasUpdate, and disposedValue turns later calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    basUpdateHelper.Dispose();
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Calls Dispose(true); nothing else in the class disposes basUpdateHelper.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #region protectedClass
        /// <summary>
        /// Row shape for the address SQL; property names must stay equal to the column aliases,
        /// since SqlQuery matches them by name.
        /// </summary>
        protected class AddressesCatalogElement
        {
            public int Id { get; set; }
            public int ContractorId { get; set; }
            public string Title { get; set; }
            public string Shortcut { get; set; }
            public string Description { get; set; }
            public string City { get; set; }
            public string KsefDepartmentValue { get; set; }
        }

        /// <summary>
        /// Row shape for the product-units SQL; names and types must stay compatible with the
        /// returned aliases and column types, since SqlQuery maps by name and rejects incompatible
        /// types.
        /// </summary>
        protected class UnitsOfMeasureForProduct
        {
            public int ProductId { get; set; }
            public Int16 ProductType { get; set; } //TypTowaru

            public string Jm { get; set; }//Podstawowa jednostka miary
            public int PrzelJm { get; set; }//Przelicznik podstawowej jednostki miary

            public string JmDod1 { get; set; }//Jednostka miary dodatkowa 1
            public double PrzelJmDod1 { get; set; }//Przelicznik jednostki miary dodatkowej 1

            public string JmDod2 { get; set; }//Jednostka miary dodatkowa 2
            public double PrzelJmDod2 { get; set; }//Przelicznik jednostki miary dodatkowej 2
        }

        /// <summary>
        /// Row shape for the shared units-of-measure SQL, matched to its aliases by name.
        /// </summary>
        protected class UnitsOfMeasureElement
        {
            public int Id { get; set; }
            public Guid Guid { get; set; }
            public bool IsActive { get; set; }
            public string Description { get; set; }
            public string Shortcut { get; set; }
            public int Position { get; set; }
        }
        /// <summary>
        /// Element type produced by GetInventoriesElements; IsSubDepartment is the only member it
        /// adds to TradeDictionaryElement.
        /// </summary>
        [Serializable]
        public class InventoriesDictionaryElement : TradeDictionaryElement
        {
            /// <summary>
            /// Id starts at 0 and GetInventoriesElements overwrites it with the inventory's id.
            /// </summary>
            public InventoriesDictionaryElement():base ()
            {
                Id = 0;
            }
            public bool IsSubDepartment { get; set; }
        }
        /// <summary>
        /// Row shape for the departments SQL; IsSubDepartment and UserHasAccess are bool because
        /// the query casts both to bit.
        /// </summary>
        protected class DepartmentWithUserAccess
        {
			public int Id { get; set; }
			public bool IsActive { get; set; }
			public bool IsSubDepartment { get; set; }
			public string Shortcut { get; set; }
			public string Name { get; set; }
			public int? PaymentRegister { get; set; }
			public int? PaymentForm { get; set; }
            public bool UserHasAccess { get; set; }
		}
        /// <summary>
        /// Element type produced by GetDepartmentsElements, adding IsSubDepartment to
        /// TradeDictionaryElement.
        /// </summary>
        [Serializable]
        public class DepartmentsDictionaryElement : TradeDictionaryElement
        {
            public bool IsSubDepartment { get; set; }
        }
        /// <summary>
        /// Row shape shared by both payment-registry queries; the lower-case id property matches
        /// the Registry.id column they select.
        /// </summary>
        protected class DepartmentPaymentRegistries
        {
            public int id { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public int RegistryType { get; set; }
        }
        #endregion
    }
}
