/*
 * Fills dynamic report data objects for trade documents: header, positions, company, buyer,
 * recipient and product line. Subclasses supply the definition GUIDs and, optionally, a custom
 * position table schema. Dynamic field values are written by reflection onto properties named from
 * a prefix, the field key and, for dictionary fields, a suffix. GetPositionDynamicProperties
 * records dictionary-backed position columns in an instance list, which
 * AssignDataToPositionProperties later reads to resolve lookup titles. So both should run on the
 * same instance, in that order. Initialize must also have been called by the container before the
 * buyer, recipient or product line methods are used.
 */
using AutoMapper;
using PrilaDex.Handel.Dal;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Handel.BusinessLayer.DTO.Report;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.HandelObjectInterfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Company.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.Services.Reports
{
    /// <summary>
    /// Abstrakcyjna klasa wykonująca operacje na klasach danych dla raportów dokumentów handlowych.
    /// Dziedzicząca po niej klasa implementuje operacje związane z bezpośrednim typem raportu.
    /// </summary>
    public abstract class DocumentDataSourceService
    {
        /// <summary>
        /// Prefix of the report-class property that receives a dynamic field value; for example,
        /// key "Color" is looked up as property "CDim_Color".
        /// </summary>
        private const string FieldKeyPrefix = "CDim_";

        /// <summary>
        /// Suffix of properties that receive a dictionary field's resolved title instead of its raw
        /// id. Document keys put "#" before it; position keys do not.
        /// </summary>
        private const string DictionaryFieldKeySufix = "_Val";

        private readonly IDynamicColumnService dynamicColumnService;

        private readonly ICompanyDataService companyDataService;

        private readonly IAdditionalFieldsRepository additionalFieldsRepository;

        private readonly ITradeDbContextFactory tradeDbContextFactory;

        private readonly IWorkParametersRepository workParametersRepository;

        /// <summary>
        /// Set only in Initialize, not in the constructor, so it is null until the container
        /// invokes that injection method. AssignBuyerData and AssignRecipientData read it.
        /// </summary>
        public IContractorRepository contractorRepository;

        public ICountryRepository countryRepository;

        public IModuleLicenceCodeProvider moduleLicenceCodeProvider;

        /// <summary>
        /// Shared state between the position methods. It is filled by GetPositionDynamicProperties
        /// and read by AssignDictionaryFieldValue. Entries are only ever added, so calling
        /// GetPositionDynamicProperties twice adds duplicates, and the lookup then takes the first
        /// match.
        /// </summary>
        private List<Dictionary> PositionDynamicDictionaryFields { get; set; } = new List<Dictionary>();

        /// <summary>
        /// Supplied by subclasses and passed to GetDynamicPositionColumnsDefinitions to choose
        /// which position column definitions are read.
        /// </summary>
        protected virtual string? DocPositionsClasificationDefinitionGuid { get; }

        /// <summary>
        /// Supplied by subclasses and passed to GetDynamicColumnsDefinitions to choose the header
        /// dynamic column definitions.
        /// </summary>
        protected virtual string? DocDefinitionGuid { get; }

        /// <summary>
        /// Passed unchanged, together with the parent id schema below, to GetPositionsFieldsValues.
        /// Subclasses override both to direct the query at their own position value table.
        /// </summary>
        protected virtual string? CustomPositionTableSchema => null;

        protected virtual string? CustomPositionTableParentIdSchema => null;

        protected DocumentDataSourceService(
            IDynamicColumnService dynamicColumnService,
            ICompanyDataService companyDataService,
            IAdditionalFieldsRepository additionalFieldsRepository,
            ITradeDbContextFactory tradeDbContextFactory,
            IWorkParametersRepository workParametersRepository)
        {
            this.dynamicColumnService = dynamicColumnService;
            this.companyDataService = companyDataService;
            this.additionalFieldsRepository = additionalFieldsRepository;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.workParametersRepository = workParametersRepository;
        }

        /// <summary>
        /// Unity calls this after construction to set the three public dependencies, so they are
        /// available only once the object has been resolved through the container.
        /// </summary>
        [InjectionMethod]
        public void Initialize(
            IModuleLicenceCodeProvider moduleLicenceCodeProvider,
            IContractorRepository contractorRepository,
            ICountryRepository countryRepository)
        {
            this.moduleLicenceCodeProvider = moduleLicenceCodeProvider;
            this.contractorRepository = contractorRepository;
            this.countryRepository = countryRepository;
        }

        /// <summary>
        /// Produces one ReportField per header dynamic column. Unlike the position variant, it
        /// records no dictionary lookups, because header dictionary titles are read from the
        /// database at assignment time.
        /// </summary>
        protected IEnumerable<ReportField> GetDocumentDynamicProperties()
        {
            var dynamicColumns = dynamicColumnService
                .GetDynamicColumnsDefinitions(DocDefinitionGuid);

            var result = new List<ReportField>();

            foreach (var item in dynamicColumns)
            {
                AddReportField(result, item);
            }

            return result;
        }

        /// <summary>
        /// Produces one ReportField per position dynamic column. It also stores every
        /// dictionary-backed column with its lookup data, so later position value assignment can
        /// turn ids into titles without another query.
        /// </summary>
        protected IEnumerable<ReportField> GetPositionDynamicProperties()
        {
            var dynamicColumns = dynamicColumnService
                .GetDynamicPositionColumnsDefinitions(DocPositionsClasificationDefinitionGuid);

            var result = new List<ReportField>();

            foreach (var item in dynamicColumns)
            {
                AssignDynamicDictionaryField(item, PositionDynamicDictionaryFields);
                AddReportField(result, item);
            }

            return result;
        }

        /// <summary>
        /// A column with a DictionaryId is reported as string, because the report shows the
        /// looked-up title rather than the numeric id. Other columns keep their declared FieldType.
        /// </summary>
        private static void AddReportField(List<ReportField> result, KeyValuePair<string, DynamicColumnDef> item)
        {
            result.Add(new ReportField
            {
                DisplayName = item.Value.Header,
                FieldName = item.Key,
                FieldType = item.Value.DictionaryId != null ? typeof(string) : item.Value.FieldType
            });
        }

        /// <summary>
        /// Only columns with a DictionaryId are kept. The entry's Key is the raw column key and its
        /// lookups are copied from LookupData.
        /// </summary>
        private void AssignDynamicDictionaryField(KeyValuePair<string, DynamicColumnDef> item, List<Dictionary> dictionaryFields)
        {
            if (item.Value.DictionaryId != null)
            {
                dictionaryFields.Add(new Dictionary((Guid)item.Value.DictionaryId, item.Key, item.Value.LookupData));
            }
        }

        /// <summary>
        /// Przypisuje wartość wszystkich dynamicznych pól do klasy danych nagłówka dokumentu.
        /// </summary>
        protected void AssignDataToDocumentExtended(dynamic documentExtendedInstance, IDictionary<string, object> dynamicValues)
        {
            // A null or empty value set assigns nothing and leaves the instance unchanged.
            if (dynamicValues != null && dynamicValues.Any())
            {
                Type extendedType = documentExtendedInstance.GetType();

                // Null values are filtered out here and DBNull is skipped below, so reflection
                // never tries to store a database null into a typed property.
                foreach (var item in dynamicValues.Where(kvp => kvp.Value != null))
                {
                    if (item.Value is DBNull)
                    {
                        continue;
                    }

                    // Spaces in the key become "#" to match generated property names; for example,
                    // "Due date" is looked up as "CDim_Due#date".
                    string itemKeyWithoutSpaces = item.Key.ToString().Replace(" ", "#");
                    var property = extendedType.GetProperty(FieldKeyPrefix + itemKeyWithoutSpaces);

                    if (property != null)
                    {
                        property.SetValue(documentExtendedInstance, item.Value, null);
                    }
                    else
                    {
                        // Fallback to a dictionary-title property. Key "Region" gives
                        // "CDim_Region#_Val". The second candidate trims surrounding whitespace,
                        // so key "Region " also resolves to "CDim_Region#_Val" rather than
                        // "CDim_Region #_Val".
                        string dictionaryFieldKey = FieldKeyPrefix + item.Key + "#" + DictionaryFieldKeySufix;
                        string dictionaryFieldKeyWithoutHashAtTheEnd = FieldKeyPrefix + item.Key.Trim() + "#" + DictionaryFieldKeySufix;
                        var dictionaryField = extendedType.GetProperty(dictionaryFieldKey) ?? extendedType.GetProperty(dictionaryFieldKeyWithoutHashAtTheEnd);

                        if (dictionaryField != null)
                        {
                            if (item.Value is not null)
                            {
                                // A new context is opened for each dictionary value. The value is
                                // cast to int, so it must be an element id, and the Title of the
                                // matching STElements row is written to the property.
                                using (var ctx = tradeDbContextFactory.Create())
                                {
                                    int itemId = (int)item.Value;

                                    var parent = ctx.STElements
                                        .FirstOrDefault(x => x.ElementId == itemId);

                                    dictionaryField.SetValue(documentExtendedInstance, parent.Title, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Przypisuje wartość wszystkich dynamicznych pol pozycji do klasy danych pozycji dokumentu.
        /// </summary>
        /// <param name="positionExtendedListInstance">W tej kolekcji znajdują się instancje klas danych pozycji dokumentu.</param>
        /// <param name="positionsAdditonalFieldsClasificationGuid">Identyfikator słownika określający tabelę wartości dynamicznych pól pozycji dla danego typu dokumentu.</param>
        /// <param name="positionsDtoForReport">Na bazie tej kolekcji wykonywane są operacje typu lookup.</param>
        /// <param name="docId">Identyfikator dokumentu.</param>
        protected void AssignDataToPositionProperties(
            dynamic positionExtendedListInstance,
            Guid positionsAdditonalFieldsClasificationGuid,
            List<PositionDtoForReport> positionsDtoForReport,
            int? docId)
        {
            // Without a document id or with no positions, the method returns before running the
            // repository query.
            if (!docId.HasValue || positionsDtoForReport == null || !positionsDtoForReport.Any())
            {
                return;
            }

            // One query returns the values for all positions of the document, keyed by position
            // id. They are matched to each position below.
            var dynamicValues = additionalFieldsRepository.GetPositionsFieldsValues(
                positionsAdditonalFieldsClasificationGuid,
                docId.Value,
                CustomPositionTableSchema,
                CustomPositionTableParentIdSchema);

            // positionExtendedListInstance is indexed in step with positionsDtoForReport. It must
            // hold at least as many items, in the same order, or an item would receive another
            // position's data.
            for (int i = 0; i < positionsDtoForReport.Count; i++)
            {
                var positionExtended = positionExtendedListInstance[i];
                var positionDtoForReport = positionsDtoForReport[i];

                // Copies the DTO members onto the extended instance through the static AutoMapper
                // mapping. This runs before the checks below, so they see the copied values.
                Mapper.Map<PositionDtoForReport, PositionDtoForReport>(positionDtoForReport, positionExtended);

                // An empty product name falls back to the product description.
                if (string.IsNullOrEmpty(positionExtended.ProductName))
                {
                    positionExtended.ProductName = positionExtended.ProductDescription;
                }

                // The product is looked up by its shortcut only when PCN or JPK_V7 is missing, and
                // values already present are kept. With no product code, both fields are set to
                // empty strings, replacing either one that was already set.
                if (positionExtended.PCN == null || positionExtended.JPK_V7 == null)
                {
                    if (!string.IsNullOrEmpty(positionExtended.ProductCode))
                    {
                        using (var ctx = tradeDbContextFactory.Create())
                        {
                            string productCode = positionExtended.ProductCode;
                            PrilaDex.Handel.BusinessLayer.Entities.Product product = ctx.Products.FirstOrDefault(x => x.Shortcut == productCode);

                            if (positionExtended.PCN == null)
                            {
                                // Products whose runtime class is named "Service" take the code
                                // from ProductFlatView.PKWiU. All other products use their own
                                // PCN.
                                if (product.GetType().Name == "Service")
                                {
                                    positionExtended.PCN = product.ProductFlatView.PKWiU;
                                }
                                else
                                {
                                    positionExtended.PCN = product.PCN;
                                }
                            }

                            if (positionExtended.JPK_V7 == null)
                            {
                                positionExtended.JPK_V7 = product.JPK_V7;
                            }
                        }
                    }
                    else
                    {
                        positionExtended.PCN = "";
                        positionExtended.JPK_V7 = "";
                    }
                }

                // FirstOrDefault returns the default pair (key 0, null value) when the position
                // has no stored values. The comparison below detects that case and skips
                // assignment.
                var dynamicValuesForPosition = dynamicValues
                    .FirstOrDefault(x => x.Key == positionDtoForReport.Id);

                if (!dynamicValuesForPosition.Equals(default(KeyValuePair<int, Dictionary<string, object>>)))
                {
                    var dynamicValuesList = dynamicValuesForPosition.Value.ToList();
                    AssignDataToPositionExtendedAdditionalFields(dynamicValuesList, positionExtended);
                }
            }
        }

        /// <summary>
        /// Each non-DBNull value is written straight to its "CDim_" property when one exists.
        /// Otherwise it is treated as a dictionary id and handed to AssignDictionaryFieldValue.
        /// </summary>
        private void AssignDataToPositionExtendedAdditionalFields(IEnumerable<KeyValuePair<string, object>> positionAdditionalValues, dynamic positionExtendedInstance)
        {
            Type extendedType = positionExtendedInstance.GetType();

            foreach (var item in positionAdditionalValues)
            {
                if (item.Value is DBNull)
                {
                    continue;
                }

                var property = extendedType.GetProperty(FieldKeyPrefix + item.Key);

                if (property != null)
                {
                    property.SetValue(positionExtendedInstance, item.Value, null);
                }
                else
                {
                    AssignDictionaryFieldValue(positionExtendedInstance, item, extendedType, PositionDynamicDictionaryFields);
                }
            }
        }

        private void AssignDictionaryFieldValue(dynamic documentPositionExtendedInstance, KeyValuePair<string, object> dynamicPositionValue, Type positionExtended, List<Dictionary> positionDynamicDictionaryFields)
        {
            // Position keys get no "#" before the suffix; for example, "Size" gives
            // "CDim_Size_Val". The same composed key is used to search the recorded dictionary
            // columns.
            string dictionaryFieldKey = FieldKeyPrefix + dynamicPositionValue.Key + DictionaryFieldKeySufix;

            var dictionaryField = positionExtended.GetProperty(dictionaryFieldKey);

            var currentDictionary = positionDynamicDictionaryFields
                .FirstOrDefault(x => x.Key == dictionaryFieldKey);

            // The value is cast to int and matched against the lookup ids. When the column or id
            // is not found, the title is null and null is written, provided the property exists.
            string dictionaryFieldValue = currentDictionary
                ?.FieldLookups
                ?.FirstOrDefault(x => x.Id == (int)dynamicPositionValue.Value)
                ?.Title;

            if (dictionaryField != null)
            {
                dictionaryField.SetValue(documentPositionExtendedInstance, dictionaryFieldValue, null);
            }
        }

        /// <summary>
        /// Uses only the first company record returned. When there is none, CompanyDtoForReport is
        /// left unassigned.
        /// </summary>
        protected void AssignCompanyData(dynamic documentExtendedInstance)
        {
            var currentCompanyData = companyDataService.GetFullCompanyData().FirstOrDefault();

            if (currentCompanyData is null)
            {
                return;
            }

            // The BDO number is included only when the work parameter allows printing it;
            // otherwise an empty string is stored.
            var companyDtoForReport = new CompanyDtoForReport()
            {
                Name = currentCompanyData.Name,
                Nip = currentCompanyData.Nip,
                Street = currentCompanyData?.Address?.Street,
                HouseNo = currentCompanyData?.Address?.HouseNo,
                ApartmentNo = currentCompanyData?.Address?.ApartmentNo,
                PostalCode = currentCompanyData?.Address?.PostCode,
                City = currentCompanyData?.Address?.City,
                Country = currentCompanyData?.Address?.Country,
                AccountNo = currentCompanyData?.DefaultBankAccount?.AccountNo,
                BankName = currentCompanyData?.DefaultBankAccount?.BankName,
                Bdo = workParametersRepository.CanPrintBDORegistrationNumber() ? currentCompanyData.Bdo : string.Empty
            };

            documentExtendedInstance.CompanyDtoForReport = companyDtoForReport;
        }

        /// <summary>
        /// Sets ProductLine only for the two licence codes checked below. For any other code the
        /// existing value is left unchanged.
        /// </summary>
        protected void AssignProductLine(dynamic documentExtendedInstance)
        {
            var moduleLicenceCode = moduleLicenceCodeProvider.ModuleLicenceCode;

            if (moduleLicenceCode == "HMF")
            {
                documentExtendedInstance.ProductLine = "Sage Lorvomex";
            }
            else if (moduleLicenceCode == "H50")
            {
                documentExtendedInstance.ProductLine = "Sage Lorvomex";
            }
        }

        /// <summary>
        /// The contractor record takes precedence and is mapped whole. If only an address is
        /// present, the buyer is built from its fields. When both are null, Buyer is not touched.
        /// </summary>
        protected void AssignBuyerData(
            dynamic documentExtendedInstance,
            DocumentContractorInfoDBO? contractor,
            DocumentContractorAddressInfoDBO? contractorAddress)
        {
            if (contractor != null)
            {
                documentExtendedInstance.Buyer = Mapper.Map<DocumentContractorInfoDBO, ContractorDtoForReport>(contractor);
            }
            else if (contractorAddress != null)
            {
                var buyerDtoForReport = new ContractorDtoForReport()
                {
                    Name = contractorAddress.ContractorName,
                    Street = contractorAddress.Street,
                    HouseNumber = contractorAddress.HouseNumber,
                    FlatNumber = contractorAddress.FlatNumber,
                    PostalCode = contractorAddress.PostalCode,
                    City = contractorAddress.City,
                    NIP = contractorAddress.Nip
                };

                documentExtendedInstance.Buyer = buyerDtoForReport;
            }
        }

        /// <summary>
        /// Entity overload. After mapping, an Id other than 0 triggers a repository lookup for the
        /// contractor's note, which overwrites Note on the mapped buyer, possibly with null.
        /// </summary>
        protected void AssignBuyerData(
            dynamic documentExtendedInstance,
            Contractor contractor,
            Address? contractorAddress)
        {
            if (contractor != null)
            {
                documentExtendedInstance.Buyer = Mapper.Map<Contractor, ContractorDtoForReport>(contractor);

                if (contractor.Id != 0)
                {
                    var note = contractorRepository.GetDocumentContractorInfo(contractor.Id)?.Note;
                    documentExtendedInstance.Buyer.Note = note;
                }
            }
            else if (contractorAddress != null)
            {
                var buyerDtoForReport = new ContractorDtoForReport()
                {
                    Name = contractorAddress.SubjectName,
                    Street = contractorAddress.Street,
                    HouseNumber = contractorAddress.HouseNumber,
                    FlatNumber = contractorAddress.FlatNumber,
                    PostalCode = contractorAddress.PostalCode,
                    City = contractorAddress.City,
                    NIP = contractorAddress.Nip
                };

                documentExtendedInstance.Buyer = buyerDtoForReport;
            }
        }

        /// <summary>
        /// A mapped recipient is completed with the separate recipient address. Without a
        /// recipient, a DTO holding only address fields is built. When both are null, Recipient is
        /// left unchanged.
        /// </summary>
        protected void AssignRecipientData(
            dynamic documentExtendedInstance,
            Contractor recipient,
            Address recipientAddress)
        {
            if (recipient != null)
            {
                documentExtendedInstance.Recipient = Mapper.Map<Contractor, ContractorRecipientDtoForReport>(recipient);

                if (recipient.Id != 0)
                {
                    var note = contractorRepository.GetDocumentContractorInfo(recipient.Id)?.Note;
                    documentExtendedInstance.Recipient.Note = note;
                }

                if (recipientAddress != null)
                {
                    documentExtendedInstance.Recipient.Street_RecipientAddress = recipientAddress.Street;
                    documentExtendedInstance.Recipient.HouseNumber_RecipientAddress = recipientAddress.HouseNumber;
                    documentExtendedInstance.Recipient.FlatNumber_RecipientAddress = recipientAddress.FlatNumber;
                    documentExtendedInstance.Recipient.PostalCode_RecipientAddress = recipientAddress.PostalCode;
                    documentExtendedInstance.Recipient.City_RecipientAddress = recipientAddress.City;
                    // The country name is found by scanning all countries for the address
                    // CountryId, and is null when none matches.
                    documentExtendedInstance.Recipient.Country_RecipientAddress = countryRepository.GetAll().FirstOrDefault(x => x.Id == recipientAddress.CountryId)?.Name;
                }
            }
            else if (recipientAddress != null)
            {
                var recipientDtoForReport = new ContractorRecipientDtoForReport()
                {
                    Street_RecipientAddress = recipientAddress.Street,
                    HouseNumber_RecipientAddress = recipientAddress.HouseNumber,
                    FlatNumber_RecipientAddress = recipientAddress.FlatNumber,
                    PostalCode_RecipientAddress = recipientAddress.PostalCode,
                    City_RecipientAddress = recipientAddress.City,
                    Country_RecipientAddress = countryRepository.GetAll().FirstOrDefault(x => x.Id == recipientAddress.CountryId)?.Name
                };

                documentExtendedInstance.Recipient = recipientDtoForReport;
            }
        }

        /// <summary>
        /// Pobiera wersję modułu Lorvomex Handel z pliku properties assembly
        /// </summary>
        /// <returns>Wersja Lorvomex Handel</returns>
        protected string GetProductVersion()
        {
            // This is the assembly that contains this class, not the caller's, so subclasses in
            // other assemblies still report this assembly's informational version, or null when
            // the attribute is absent.
            var assembly = Assembly.GetExecutingAssembly();

            return assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)
                .Cast<AssemblyInformationalVersionAttribute>()
                .FirstOrDefault()?.InformationalVersion;
        }

        /// <summary>
        /// Holds the lookups of one dictionary-backed position column. Its own list is filled at
        /// construction, so later changes to the source sequence do not affect it.
        /// </summary>
        private class Dictionary
        {
            public Dictionary(Guid dictionaryId, string key, IEnumerable<FieldLookup> fieldLookups)
            {
                DictionaryId = dictionaryId;
                Key = key;
                FieldLookups = new List<FieldLookup>();
                FieldLookups.AddRange(fieldLookups);
            }

            public Guid DictionaryId { get; }

            public string Key { get; }

            public List<FieldLookup> FieldLookups { get; }
        }
    }
}
