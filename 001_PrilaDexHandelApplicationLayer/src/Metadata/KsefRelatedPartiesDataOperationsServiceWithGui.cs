/*
 * Backs the metadata form that edits the KSeF related parties ("other parties") of a sale
 * document. It lists the operations for each data XPath, says whether each may run, and dispatches
 * them. Reading the form, or editing a row's role, identifier type or country, turns on visibility
 * flags for the matching grid columns. Adding parties opens a card-index chooser whose callback
 * passes the chosen ids to a branch, contractor or employee provider; the rows it builds are
 * appended to OtherParties, up to 100 rows in total. The branch path stores the document's
 * contractor and receiver ids in instance fields before the chooser opens, and the branch provider
 * reads them back when the callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Business.Interfaces.ContactPersons.DTO;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Helpers;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Defs;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class KsefRelatedPartiesDataOperationsServiceWithGui : IDataOperationsService
    {
        /// <summary>
        /// Limit on the total number of OtherParties rows. AddPartiesByIdsBulk rejects a whole
        /// batch that would go past it rather than trimming the batch.
        /// </summary>
        private const int MaxOtherParties = 100;
        /// <summary>
        /// Key written into the edit-form arguments by OpenKsefRelatedPartiesForm and read back by
        /// ExecuteUpdate. Both sides must use the same string for the XML flag to reach Update.
        /// </summary>
        private const string GenerateKSeFDocumentXmlParameterName = "GenerateKSeFDocumentXmlParameterName";

        /// <summary>
        /// Data paths compared by exact string equality in GetOperations, ExecuteValueChanged,
        /// AddPartiesByIdsBulk and RemoveItemsFromList, so they decide which operations exist and
        /// which branch of the code runs.
        /// </summary>
        private static readonly string SaleDocumentXPath = XPathExtensions.JoinWithRoot("SaleDocument");
        private static readonly string RelatedPartiesXPath = XPathExtensions.JoinWithRoot("KsefRelatedParties");
        private static readonly string OtherPartiesXPath = XPathExtensions.JoinWithRoot("KsefRelatedParties", "OtherParties");

        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly Handel.ApplicationLayer.Interfaces.IDocumentAllocator _documentAllocator;
        private readonly PrilaDex.Common.Metadata.API.Services.IPopupUIService _popupUIService;
        private readonly IDictionaryElementsRepository _dictionaryElementsRepository;
        private readonly IKSefDepartmentsPartyRepository _kSefDepartmentsPartyRepository;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly IContractorsRepository _contractorsRepository;
        private readonly IContactPersonRepository _contactsRepository;
        private readonly ICountryRepository _countryRepository;
        private readonly IMetadataFormOpener _metadataFormOpener;
        private readonly IContractorGlnEoriService _contractorGlnEoriService;
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        /// <summary>
        /// Resolved only on first access, which happens only in ExecuteUpdate when the
        /// XML-generation flag is true.
        /// </summary>
        private readonly Lazy<IKsefDocumentXmlRepository> _ksefDocumentXmlRepository;
        /// <summary>
        /// Used by CanOpenKsefRelatedParties to decide from the document's base type whether the
        /// document is a KSeF document type.
        /// </summary>
        private readonly IHMeArchiveDictionaryMapper _eArchiveMapper;

        /// <summary>
        /// Both ids are written by ManageBranches just before the branch chooser opens.
        /// BranchPartyProvider reads them later inside the chooser callback, so they keep the state
        /// of the most recent branch choice on this instance.
        /// </summary>
        private int? _documentReceiverId;
        private int? _documentContractorId;

        /// <summary>
        /// Turns the ids chosen in a card index into grid rows. GetPartyProvider returns one such
        /// delegate per party type.
        /// </summary>
        private delegate IEnumerable<KsefOtherPartyLight> KsefOtherPartyProvider(IEnumerable<int> ids);

        public KsefRelatedPartiesDataOperationsServiceWithGui(
            IMetadataDTOFactory metadataDTOFactory,
            IHmfNavigator hmfNavigator,
            Handel.ApplicationLayer.Interfaces.IDocumentAllocator documentAllocator,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uiMetadataRepository,
            IContractorsRepository contractorsRepository,
            IContactPersonRepository contactsRepository,
            ICountryRepository countryRepository,
            PrilaDex.Common.Metadata.API.Services.IPopupUIService popupUIService,
            IDictionaryElementsRepository dictionaryElementsRepository,
            IKSefDepartmentsPartyRepository kSefDepartmentsPartyRepository,
            ISaleDocumentRepository saleDocumentRepository,
            IMetadataFormOpener metadataFormOpener,
            IContractorGlnEoriService contractorGlnEoriService,
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            Lazy<IKsefDocumentXmlRepository> ksefDocumentXmlRepository,
            IHMeArchiveDictionaryMapper eArchiveMapper)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _hmfNavigator = hmfNavigator;
            _documentAllocator = documentAllocator;
            _popupUIService = popupUIService;
            _dictionaryElementsRepository = dictionaryElementsRepository;
            _kSefDepartmentsPartyRepository = kSefDepartmentsPartyRepository;
            _saleDocumentRepository = saleDocumentRepository;
            _contractorsRepository = contractorsRepository;
            _contactsRepository = contactsRepository;
            _countryRepository = countryRepository;
            _metadataFormOpener = metadataFormOpener;
            _contractorGlnEoriService = contractorGlnEoriService;
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _ksefDocumentXmlRepository = ksefDocumentXmlRepository;
            _eArchiveMapper = eArchiveMapper;
        }

        /// <summary>
        /// Three paths: the sale document, the related-parties root and its OtherParties list. The
        /// middle entry is built the same way as RelatedPartiesXPath.
        /// </summary>
        public static IList<string> DataXPaths =>
            new[] { SaleDocumentXPath, XPathExtensions.JoinWithRoot("KsefRelatedParties"), OtherPartiesXPath };

        /// <summary>
        /// ShowKsefRelatedParties depends on the document's state. The other listed names are
        /// always allowed, and any unknown name gets an error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ShowKsefRelatedParties":
                    return CanOpenKsefRelatedParties(operationArgs);
                case "ReadExt":
                case "Update":
                case "AddRelatedBranch":
                case "AddRelatedContractor":
                case "AddRelatedEmployee":
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "Validation":
                case "ValueChanged":
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var isEdited = ((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"];
            var edited = isEdited != null && (bool)isEdited;
            // Branches have their own handler because its callback passes only data.Items to the
            // bulk add, while the contractor and employee handler also accepts a single data.Id.
            switch (operationArgs.OperationName)
            {
                case "ShowKsefRelatedParties":
                    return OpenKsefRelatedPartiesForm(operationArgs);
                case "ReadExt":
                    return ExecuteReadExt(operationArgs);
                case "Update":
                    return ExecuteUpdate(operationArgs);
                case "AddRelatedBranch":
                    return AddBranchesFromCardIndex(KsefOtherPartyType.Branch, operationArgs);
                case "AddRelatedContractor":
                    return AddPartyFromCardIndex(KsefOtherPartyType.Contractor, operationArgs);
                case "AddRelatedEmployee":
                    return AddPartyFromCardIndex(KsefOtherPartyType.Employee, operationArgs);
                case "RemoveItemsFromList":
                    return RemoveItemsFromList(operationArgs);
                case "Validation":
                    return Validation(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Runs when the form data is read. It recomputes the column flags from the rows already
        /// stored, so columns needed by existing rows are shown when the form opens.
        /// </summary>
        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            var ksefOtherPartyLight = GetKsefOtherParties(ksefRelatedParties);
            UpdateVisibilityFlagsForOtherParties(ksefRelatedParties, ksefOtherPartyLight);
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// On save, when the form was opened with the XML-generation flag set, the stored KSeF XML
        /// for the document is removed. A missing parameter defaults to null and counts as false.
        /// </summary>
        private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            var xmlGenerate = operationArgs.GetParam<bool?>(GenerateKSeFDocumentXmlParameterName, null);
            if (xmlGenerate.GetValueOrDefault())
            {
                // DocumentId.Value is read directly, so this path expects the DTO to carry a
                // document id.
                _ksefDocumentXmlRepository.Value.RemoveByDocumentId(ksefRelatedParties.DocumentId.Value, operationCause: "podmioty powiązane KSeF");
            }
            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Flags are only ever set to true here, never cleared. For example, a row with role
        /// Employee and identifier type Nip turns on the OtherTaxId, Email, Phone and Nip columns.
        /// </summary>
        private void UpdateVisibilityFlagsForOtherParties(
            KsefRelatedParties ksefRelatedParties,
            ICollection<KsefOtherPartyLight> ksefOtherPartyLight)
        {
            foreach (var item in ksefOtherPartyLight)
            {
                RoleValueChanged(ksefRelatedParties, item);
                IdentifierTypeValueChanged(ksefRelatedParties, item);
                CountryCodeValueChanged(ksefRelatedParties, item);
            }
        }
        private ICollection<KsefOtherPartyLight> GetKsefOtherParties(KsefRelatedParties ksefRelatedParties)
        {
            // Reads the whole collection as light rows, using the property list in
            // KsefOtherPartyLight.Props.
            return ksefRelatedParties.OtherParties.GetItems<KsefOtherPartyLight>(KsefOtherPartyLight.Props);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            // Only changes inside the OtherParties list can change column flags; changes at other
            // paths return the DTO result as it is.
            if (operationArgs.DataXPath == OtherPartiesXPath)
            {
                return OtherPartiesValueChanged(ksefRelatedParties, operationArgs);
            }

            return _metadataDTOFactory.GetResult(ksefRelatedParties, operationArgs);
        }
        private OperationResult OtherPartiesValueChanged(KsefRelatedParties ksefRelatedParties, ExecuteOperationArgs operationArgs)
        {
            // Both the event parameters and the focused row index must be present; otherwise no
            // flag changes and the result is returned as it is.
            if (operationArgs.TryGetParam<ExecuteEventOperationParams>("EventParams", out var eventParams)
                && operationArgs.TryGetParam<int>("FocusedItem", out int focusedItem))
            {
                if (eventParams.FieldName == "OtherParties")
                {
                    var ksefOtherPartyLight = ksefRelatedParties.OtherParties.GetItem<KsefOtherPartyLight>(focusedItem, KsefOtherPartyLight.Props);
                    // Only the Role, IdentifierType and CountryCode cells of the focused row
                    // affect flags. Other field names fall through the switch without effect.
                    switch (eventParams.FieldPath.Name())
                    {
                        case "Role":
                            RoleValueChanged(ksefRelatedParties, ksefOtherPartyLight);
                            break;

                        case "IdentifierType":
                            IdentifierTypeValueChanged(ksefRelatedParties, ksefOtherPartyLight);
                            break;

                        case "CountryCode":
                            CountryCodeValueChanged(ksefRelatedParties, ksefOtherPartyLight);
                            break;
                    }
                }
            }
            return _metadataDTOFactory.GetResult(ksefRelatedParties, operationArgs);
        }

        /// <summary>
        /// An EU country other than PL shows the VAT-UE column, and any other non-empty code shows
        /// the other-tax-id column. For example, "DE" marked as EU turns on VatUe, "US" with no EU
        /// attribute turns on OtherTaxId, and "PL" or an empty code changes nothing. A code missing
        /// from the country dictionary counts as non-EU.
        /// </summary>
        private void CountryCodeValueChanged(KsefRelatedParties ksefRelatedParties, KsefOtherPartyLight ksefOtherPartyLight)
        {
            var isCountryFromUe = IsCountryFromUe(ksefOtherPartyLight.CountryCode);
            var country = ksefOtherPartyLight.CountryCode;
            if (isCountryFromUe && country != "PL")
            {
                ksefRelatedParties.IsVatUeColumnVisible.SetValue(true);
            }
            if (!isCountryFromUe && !string.IsNullOrEmpty(country))
            {
                ksefRelatedParties.IsOtherTaxIdColumnVisible.SetValue(true);
            }
        }

        /// <summary>
        /// Maps a row's role to the extra column it needs. Roles not listed here, such as the
        /// VAT-group or JST recipient roles set by the branch provider, change no flags.
        /// </summary>
        private void RoleValueChanged(KsefRelatedParties ksefRelatedParties, KsefOtherPartyLight ksefOtherPartyLight)
        {
            switch (ksefOtherPartyLight.Role)
            {
                case (int)KsefOtherPartyRole.Recipient:
                    ksefRelatedParties.IsInternalIdColumnVisible.SetValue(true);
                    break;
                case (int)KsefOtherPartyRole.AdditionalBuyer:
                    ksefRelatedParties.IsSharePercentageColumnVisible.SetValue(true);
                    break;
                case (int)KsefOtherPartyRole.Employee:
                    ksefRelatedParties.IsOtherTaxIdColumnVisible.SetValue(true);
                    ksefRelatedParties.IsEmailColumnVisible.SetValue(true);
                    ksefRelatedParties.IsPhoneColumnVisible.SetValue(true);
                    break;
                case (int)KsefOtherPartyRole.Other:
                    ksefRelatedParties.IsRoleDescriptionColumnVisible.SetValue(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the identifier type to the column holding that identifier. None and any unlisted
        /// value change nothing.
        /// </summary>
        private void IdentifierTypeValueChanged(KsefRelatedParties ksefRelatedParties, KsefOtherPartyLight ksefOtherPartyLight)
        {
            switch (ksefOtherPartyLight.IdentifierType)
            {
                case (int)PartyIdentifierType.Nip:
                    ksefRelatedParties.IsNipColumnVisible.SetValue(true);
                    break;

                case (int)PartyIdentifierType.VatUE:
                    ksefRelatedParties.IsVatUeColumnVisible.SetValue(true);
                    break;

                case (int)PartyIdentifierType.Other:
                    ksefRelatedParties.IsOtherTaxIdColumnVisible.SetValue(true);
                    break;

                case (int)PartyIdentifierType.InternalId:
                    ksefRelatedParties.IsInternalIdColumnVisible.SetValue(true);
                    break;
                default:
                    break;
            }
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Builds a new list on every call. A path that matches none of the three constants gets an
        /// empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();

            // Link server modes attached to the operations that run through a link; ValueChanged
            // and Validation are registered without them.
            var permitedLinkServerModes = new[] { "BuildIn", "WithUI" };

            if (dataXPath == SaleDocumentXPath)
            {
                // Offered only on the sale document path. CanOpenKsefRelatedParties additionally
                // requires a KSeF document type with a non-zero Id.
                result.Add(new DataOperation(dataXPath, "ShowKsefRelatedParties", permitedLinkServerModes)
                {
                    UpdateRecordBeforeExecution = true,
                    LinkType = LinkType.ChangeCardIndex
                });
            }
            if (dataXPath == OtherPartiesXPath)
            {
                result.Add(new DataOperation(dataXPath, "AddItemToList", permitedLinkServerModes));
                result.Add(new DataOperation(dataXPath, "AddRelatedBranch", permitedLinkServerModes));
                result.Add(new DataOperation(dataXPath, "AddRelatedContractor", permitedLinkServerModes));
                result.Add(new DataOperation(dataXPath, "AddRelatedEmployee", permitedLinkServerModes));
                result.Add(new DataOperation(dataXPath, "RemoveItemsFromList", permitedLinkServerModes));
                result.Add(new DataOperation(dataXPath, "ValueChanged"));
            }
            if (dataXPath == RelatedPartiesXPath)
            {
                result.Add(new DataOperation(dataXPath, "ReadExt", permitedLinkServerModes));

                result.Add(new DataOperation(dataXPath, "Update", permitedLinkServerModes)
                {
                    ExecutionPriority = -100
                });
                result.Add(new DataOperation(dataXPath, "Validation"));
            }

            return result;
        }

        /// <summary>
        /// Fallback result for unknown operation names: an error message that names the operation
        /// and the data path.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        /// <summary>
        /// canEdit starts as true when the form is not being edited. On a document path it is
        /// replaced entirely by the document check. For example, a KSeF-type document with Id 15
        /// gives true even while edited, and an unsaved document (Id 0) gives false.
        /// </summary>
        private OperationResult CanOpenKsefRelatedParties(ExecuteOperationArgs operationArgs)
        {
            var canEdit = false;
            var edited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();
            if (edited != true)
            {
                canEdit = true;
            }

            if (IsDocument(operationArgs.DataXPath))
            {
                var document = _documentAllocator.Create<BaseDocument>(operationArgs);
                // BaseType.Value and Id.Value are read directly, so the document DTO must have
                // both set.
                canEdit = _eArchiveMapper.IsKsefDocumentType((int)document.BaseType.Value) && document.Id.Value != 0;
            }
            return new OperationResult(operationArgs, canEdit);
        }

        /// <summary>
        /// Adds field errors row by row for role description, email and identifier/country
        /// consistency, then runs the DTO's own Validate and marks the DTO modified when that
        /// reports a failure.
        /// </summary>
        private OperationResult Validation(ExecuteOperationArgs operationArgs)
        {
            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            ValidateOtherPartiesRoles(ksefRelatedParties.OtherParties);
            ValidateOtherPartiesEmails(ksefRelatedParties.OtherParties);
            ValidateOtherPartiesIdentifierType(ksefRelatedParties.OtherParties);
            if (!ksefRelatedParties.Validate())
            {
                ksefRelatedParties.SetModified();
            }
            return _metadataDTOFactory.GetResult(ksefRelatedParties, operationArgs);
        }
        /// <summary>
        /// A row whose role is Other needs a role description; an empty description puts an error
        /// on that field. Rows that come back null from Get are skipped.
        /// </summary>
        private void ValidateOtherPartiesRoles(ICollectionTypeWrapper otherParties)
        {
            if (otherParties == null || otherParties.Count == 0)
                return;

            for (int i = 0; i < otherParties.Count; i++)
            {
                var ksefOtherParty = otherParties.Get<KsefOtherParty>(i);
                if (ksefOtherParty != null)
                {
                    var role = ksefOtherParty.Role.Value;
                    if (role == (int)KsefOtherPartyRole.Other && string.IsNullOrEmpty(ksefOtherParty.RoleDescription.Value))
                    {
                        ksefOtherParty.RoleDescription.AddError(
                            "Opis roli jest wymagany.");
                    }
                }
            }
        }

        /// <summary>
        /// Every row's email, empty or not, goes to FEmails.IsEmailValid, so whether a blank email
        /// is accepted depends on that helper.
        /// </summary>
        private void ValidateOtherPartiesEmails(ICollectionTypeWrapper otherParties)
        {
            if (otherParties == null || otherParties.Count == 0)
                return;

            for (int i = 0; i < otherParties.Count; i++)
            {
                var ksefOtherParty = otherParties.Get<KsefOtherParty>(i);
                if (ksefOtherParty != null)
                {
                    var email = ksefOtherParty.Email.Value;
                    if (!FEmails.IsEmailValid(email))
                    {
                        ksefOtherParty.Email.AddError(
                            "Adres e-mail jest niepoprawny.");
                    }
                }
            }
        }

        /// <summary>
        /// Looks the code up in the "Kraje" dictionary by exact, case-sensitive Shortcut match and
        /// reads its "kraj.czyUE" attribute. For example, "de" does not match "DE". An empty code,
        /// an unknown code or a missing attribute all give false. The dictionary is fetched again
        /// on each call.
        /// </summary>
        private bool IsCountryFromUe(string country)
        {
            if (!string.IsNullOrEmpty(country))
            {
                var countryRecords = _dictionaryElementsRepository
                   .GetElements("Kraje");

                var countryRecord = countryRecords?.FirstOrDefault(x => x.Shortcut.Equals(country));

                var isCountryFromUe = countryRecord?.ExtendedAttributes?.FirstOrDefault(x => x.Name == "kraj.czyUE")?.Value;
                return ((bool?)isCountryFromUe).GetValueOrDefault();
            }
            return false;
        }
        /// <summary>
        /// A row that claims a VAT-UE identifier must have an EU country code; otherwise the error
        /// goes on the CountryCode field, not on the identifier type.
        /// </summary>
        private void ValidateOtherPartiesIdentifierType(ICollectionTypeWrapper otherParties)
        {
            if (otherParties == null || otherParties.Count == 0)
                return;

            for (int i = 0; i < otherParties.Count; i++)
            {
                var ksefOtherParty = otherParties.Get<KsefOtherParty>(i);
                if (ksefOtherParty != null)
                {
                    var identifierType = ksefOtherParty.IdentifierType.Value;
                    if (identifierType == (int)PartyIdentifierType.VatUE && !IsCountryFromUe(ksefOtherParty.CountryCode.Value))
                    {
                        ksefOtherParty.CountryCode.AddError(KsefAddtionalInfoMessages.VatUeCountryCodeNotFromUe);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the rows built from the chosen ids, after checks that return an error and add
        /// nothing: no ids, a path other than OtherParties, or too many rows. For example, with 97
        /// rows present, maxAllowed is 3, so choosing 4 ids is rejected as a whole.
        /// </summary>
        private OperationResult AddPartiesByIdsBulk(
      IEnumerable<int> partyIds,
      KsefOtherPartyType partyType,
      ExecuteOperationArgs operationArgs,
      KsefOtherPartyProvider partyProvider = null)
        {
            if (partyIds == null || partyIds.Count() == 0)
            {
                return new OperationResult(operationArgs,
                    "Nie wybrano żadnych podmiotów.",
                    MessageSeverity.Error);
            }

            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            if (operationArgs.DataXPath != OtherPartiesXPath)
            {
                return new OperationResult(operationArgs,
                    "Nieprawidłowa ścieżka danych.",
                    MessageSeverity.Error);
            }

            var existingCount = ksefRelatedParties.OtherParties.Count;
            var maxAllowed = MaxOtherParties - existingCount;

            if (partyIds.Count() > maxAllowed)
            {
                return new OperationResult(operationArgs,
                    KsefRelatedPartiesMessages.MaxOtherParties(MaxOtherParties, maxAllowed),
                    MessageSeverity.Error);
            }

            // ToList runs the lazy provider once, so any inactive-entry prompts appear here. The
            // same list then feeds both AddItems and the flag update. Providers can skip entries,
            // so fewer rows than ids may be added.
            var dtoParties = partyProvider(partyIds).ToList();
            ksefRelatedParties.OtherParties.AddItems<KsefOtherPartyLight, KsefOtherParty>(dtoParties, KsefOtherPartyLight.Props);

            UpdateVisibilityFlagsForOtherParties(ksefRelatedParties, dtoParties);

            return _metadataDTOFactory.GetResult(ksefRelatedParties, operationArgs);
        }

        /// <summary>
        /// Returns the id field that matches the party type; any other type gives null.
        /// </summary>
        private int? GetPartyIdByType(KsefOtherParty party, KsefOtherPartyType partyType)
        {
            return partyType switch
            {
                KsefOtherPartyType.Branch => party.BranchId.Value,
                KsefOtherPartyType.Contractor => party.ContractorId.Value,
                KsefOtherPartyType.Employee => party.EmployeeId.Value,
                _ => null,
            };
        }

        /// <summary>
        /// Opens the chooser and returns an empty result at once. The real outcome arrives later,
        /// when the chooser calls the callback, which hands the bulk-add result to the caller's
        /// UseLinkAction.
        /// </summary>
        private OperationResult AddPartyFromCardIndex(KsefOtherPartyType partyType, ExecuteOperationArgs operationArgs)
        {
            var client = operationArgs.GetParam<ILinkClient>("LinkClient");
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
            Action<UseLinkData> action = (data) =>
            {
                if (data != null)
                {
                    if (useLinkAction != null)
                    {
                        if (useLinkAction is Action<OperationResult> usePartiesLink && operationArgs.DataXPath == OtherPartiesXPath)
                        {
                            var partyProvider = GetPartyProvider(partyType);
                            // An empty selection becomes null, which the bulk add reports as
                            // "nothing selected". Otherwise the ids come from Items, or from the
                            // single Id when Items is null; for example, a single choice of Id 42
                            // gives [42].
                            var ids = data.Empty ? null : data.Items ?? new[] { data.Id };
                            var operationResult = AddPartiesByIdsBulk(ids, partyType, operationArgs, partyProvider);
                            usePartiesLink.Invoke(operationResult);
                        }
                    }
                }
            };
            // Without a LinkClient no chooser opens and the callback never runs.
            if (client != null)
            {
                ChoosePartyFromCardIndex(partyType, client, action, operationArgs);
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Same flow as AddPartyFromCardIndex, except the callback passes only data.Items and does
        /// not check data.Empty. A null Items list leads to the "nothing selected" error.
        /// </summary>
        private OperationResult AddBranchesFromCardIndex(KsefOtherPartyType partyType, ExecuteOperationArgs operationArgs)
        {
            var client = operationArgs.GetParam<ILinkClient>("LinkClient");
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
            Action<UseLinkData> action = (data) =>
            {
                if (data != null)
                {
                    if (useLinkAction != null)
                    {
                        if (useLinkAction is Action<OperationResult> usePartiesLink && operationArgs.DataXPath == OtherPartiesXPath)
                        {
                            var partyProvider = GetPartyProvider(partyType);
                            var operationResult = AddPartiesByIdsBulk(data.Items, partyType, operationArgs, partyProvider);
                            usePartiesLink.Invoke(operationResult);
                        }
                    }
                }
            };
            if (client != null)
            {
                ChoosePartyFromCardIndex(partyType, client, action, operationArgs);
            }
            return new OperationResult(operationArgs);
        }
        /// <summary>
        /// Picks the row builder for each party type; any other type gives null.
        /// </summary>
        private KsefOtherPartyProvider GetPartyProvider(KsefOtherPartyType partyType)
        {
            switch (partyType)
            {
                case KsefOtherPartyType.Branch:
                    return new KsefOtherPartyProvider(BranchPartyProvider);

                case KsefOtherPartyType.Contractor:
                    return new KsefOtherPartyProvider(ContractorPartyProvider);

                case KsefOtherPartyType.Employee:
                    return new KsefOtherPartyProvider(EmployeePartyProvider);

                default:
                    return null;
            }
        }
        /// <summary>
        /// Reads the document Id from OperationParams. A null or zero Id, or a null or zero
        /// receiver returned by the repository, all give null.
        /// </summary>
        private int? GetReceiverFromDocument(ExecuteOperationArgs operationArgs)
        {
            var documentId = (int?)((Dictionary<string, object>)operationArgs.OperationParams)?["Id"];
            if (documentId == null || documentId == 0)
                return null;

            var receiverId = _saleDocumentRepository.GetReceiverForDocument(documentId.Value);
            if (receiverId == null || receiverId == 0)
                return null;

            return receiverId.Value;
        }

        /// <summary>
        /// Same lookup as GetReceiverFromDocument, but asks the repository for the document's
        /// contractor.
        /// </summary>
        private int? GetContractorFromDocument(ExecuteOperationArgs operationArgs)
        {
            var documentId = (int?)((Dictionary<string, object>)operationArgs.OperationParams)?["Id"];
            if (documentId == null || documentId == 0)
                return null;

            var receiverId = _saleDocumentRepository.GetContractorForDocument(documentId.Value);
            if (receiverId == null || receiverId == 0)
                return null;

            return receiverId.Value;
        }

        /// <summary>
        /// Both ids must be stored before the chooser opens, because BranchPartyProvider reads them
        /// in the callback. With no receiver, a message is shown and the chooser is not opened, so
        /// the callback never runs. The chooser is limited to the receiver's departments.
        /// </summary>
        private void ManageBranches(ExecuteOperationArgs operationArgs, ILinkClient client, Action<UseLinkData> action)
        {
            _documentContractorId = GetContractorFromDocument(operationArgs);
            _documentReceiverId = GetReceiverFromDocument(operationArgs);

            if (_documentReceiverId == null)
            {
                _popupUIService.ShowMessage(KsefRelatedPartiesMessages.IntidentialReceiverCanontHaveBranches);
                return;
            }

            _hmfNavigator.ChooseKsefDepartments(client, action, _documentReceiverId.Value);
        }

        /// <summary>
        /// Dispatches to the chooser for each party type; an unknown type opens nothing.
        /// </summary>
        private void ChoosePartyFromCardIndex(KsefOtherPartyType partyType, ILinkClient client, Action<UseLinkData> action, ExecuteOperationArgs operationArgs)
        {
            switch (partyType)
            {
                case KsefOtherPartyType.Branch:
                    ManageBranches(operationArgs, client, action);
                    break;

                case KsefOtherPartyType.Contractor:
                    _hmfNavigator.ChooseContractors(client, action);
                    break;

                case KsefOtherPartyType.Employee:
                    // Employees are chosen from the contacts of the document's contractor. That
                    // contractor is found through the DTO's DocumentId, not OperationParams. With
                    // no contractor, nothing opens.
                    var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
                    var contractorId = _saleDocumentRepository.GetContractorForDocument(ksefRelatedParties.DocumentId.Value);
                    if (contractorId != null)
                        _hmfNavigator.ChooseContacts(client, action, contractorId.Value);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Reads the contractor's VATGroup and JST flags. A null id or a contractor that is not
        /// found gives (false, false).
        /// </summary>
        private (bool IsVatGroup, bool IsJst) GetGvJstForContractor(int? contractorId)
        {
            if (contractorId == null)
                return (false, false);

            var contractor = _contractorsRepository.GetContractor(contractorId.Value);
            return contractor != null ? (contractor.VATGroup, contractor.JST) : (false, false);
        }

        /// <summary>
        /// The flags come from the given contractor and are applied to every department. A
        /// contractor with both flags yields each department twice, once as VAT group and once as
        /// JST. For example, 2 departments with both flags give 4 tuples and so 4 rows; with
        /// neither flag each department appears once.
        /// </summary>
        private List<(KsefDepartmentParty Party, bool IsVatGroup, bool IsJst)> GetBranchesListForContractor(IEnumerable<int> ids, int? contractorId)
        {
            var (isVatGroup, isJst) = GetGvJstForContractor(contractorId);
            var ksefDepartmentsParties = _kSefDepartmentsPartyRepository.GetKsefDepartments(ids.ToList());
            var result = new List<(KsefDepartmentParty Party, bool IsVatGroup, bool IsJst)>();
            foreach (var department in ksefDepartmentsParties)
            {
                if (isVatGroup || isJst)
                {
                    if (isVatGroup)
                        result.Add((department, true, false));

                    if (isJst)
                        result.Add((department, false, true));
                }
                else
                {
                    result.Add((department, false, false));
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the stored setting's selector equals the company-name constant; a missing
        /// setting gives false.
        /// </summary>
        private bool IsContractorNameForBranchName()
        {
            var result = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KsefBranchNameAccordingTo);
            return result?.SettingSelector == KsefConsts.CompanyNameForOddzialNazwaCheckBoxSelector;
        }

        /// <summary>
        /// Builds recipient rows for the chosen departments. The VAT-group and JST flags come from
        /// the document's contractor, and the role follows them: Recipient by default,
        /// VatGroupMemberRecipient or JstRecipient otherwise. The row's CountryCode is copied from
        /// branch.Country as it is, while the identifier logic uses the code derived from
        /// branch.ContractorCountry.
        /// </summary>
        private IEnumerable<KsefOtherPartyLight> BranchPartyProvider(IEnumerable<int> ids)
        {
            var ksefDepartmentsParties = GetBranchesListForContractor(ids, _documentContractorId);
            var isContractorNameForBranchName = IsContractorNameForBranchName();

            foreach (var item in ksefDepartmentsParties)
            {
                var branch = item.Party;
                // Keeps only departments that belong to the document's receiver. With no receiver
                // stored, the comparison is against 0.
                if (branch.ContractorId != _documentReceiverId.GetValueOrDefault())
                    continue;

                var country = GetCountryCode(branch.ContractorCountry);
                var isCountryFromUE = IsCountryFromUe(country);
                var isCountryPl = country == "PL";

                // The second call passes true to produce the VAT-UE form. The internal id is built
                // from the normalized NIP together with the department value.
                var normalizedNip = KsefNipHelper.NormalizeNip(branch.ContractorNip, country, branch.ContractorVies);
                var normalizedNipUE = KsefNipHelper.NormalizeNip(branch.ContractorNipUe, country, branch.ContractorVies, true);
                var internalId = KsefInternalIdHelper.CreateInternalId(normalizedNip, branch.KsefDepartmentValue);

                var identifierType = GetIdentifierType(normalizedNip, branch.ContractorNip, normalizedNipUE, branch.ContractorVies, isCountryFromUE, isCountryPl, internalId);
                var otherTaxId = KsefOtherTaxIdHelper.GetOtherTaxId(branch.ContractorNip, country, identifierType);
                KsefOtherPartyRole role = KsefOtherPartyRole.Recipient;
                if (item.IsVatGroup)
                {
                    role = KsefOtherPartyRole.VatGroupMemberRecipient;
                }
                else if (item.IsJst)
                {
                    role = KsefOtherPartyRole.JstRecipient;
                }

                yield return new KsefOtherPartyLight
                {
                    BranchId = branch.Id,
                    Name = isContractorNameForBranchName ? branch.ContractorName : branch.AddressName,
                    Nip = normalizedNip,
                    NipUE = normalizedNipUE,
                    OtherTaxId = otherTaxId,
                    Eori = branch.EORI,
                    CountryCode = branch.Country,
                    Address = branch.StreetFullAddress,
                    Gln = branch.GLN,
                    Email = branch.EmailThirdParty,
                    Phone = KsefContactDataHelper.NormalizePhone(branch.TelThirdParty),
                    Role = (int)role,
                    InternalId = internalId,
                    IdentifierType = (int)identifierType,
                    PartyType = (int)KsefOtherPartyType.Branch,
                    AddedByUser = true
                };
            }
        }

        /// <summary>
        /// Contractors and their EORI/GLN numbers are fetched in bulk for all ids. Inactive
        /// contractors are confirmed one by one through a prompt. Unlike branch rows, these rows
        /// have no Role set, and CountryCode holds the derived two-letter code.
        /// </summary>
        private IEnumerable<KsefOtherPartyLight> ContractorPartyProvider(IEnumerable<int> ids)
        {
            var contractors = _contractorsRepository.GetContractors(ids.ToList());
            var numbers = _contractorGlnEoriService.GetContractorsCustomNumbers(ids);

            foreach (var item in contractors)
            {
                if (ShouldSkipInactiveContractor(item))
                    continue;

                var country = GetCountryCode(item.DefaultAddress?.Country);
                var isCountryFromUE = IsCountryFromUe(country);
                var isCountryPl = country == "PL";
                var normalizedNip = KsefNipHelper.NormalizeNip(item.NIP, country, item.VIES);
                var nipUe = item.NIP_UE;
                // With no separate EU VAT number, the ordinary NIP is used as the source for the
                // VAT-UE value.
                if (string.IsNullOrWhiteSpace(nipUe))
                {
                    nipUe = item.NIP;
                }
                var normalizedNipUE = KsefNipHelper.NormalizeNip(nipUe, country, item.VIES, true);
                var internalId = KsefInternalIdHelper.CreateInternalId(normalizedNip, item.IDWew);
                string eori = null, gln = null;
                // Item1 of the custom-number tuple is used as EORI and Item2 as GLN. Contractors
                // without an entry keep both as null.
                if (numbers.TryGetValue(item.Id, out var values))
                {
                    eori = values.Item1;
                    gln = values.Item2;
                }
                var identifierType = GetIdentifierType(normalizedNip, item.NIP, normalizedNipUE, item.VIES, isCountryFromUE, isCountryPl, internalId);
                var otherTaxId = KsefOtherTaxIdHelper.GetOtherTaxId(item.NIP, country, identifierType);
                yield return new KsefOtherPartyLight
                {
                    ContractorId = item.Id,
                    Name = item.Name,
                    Nip = normalizedNip,
                    NipUE = normalizedNipUE,
                    OtherTaxId = otherTaxId,
                    Eori = eori,
                    CountryCode = country,
                    Address = item.DefaultAddress?.ToFullAddress(),
                    Gln = gln,
                    Email = item.Contact?.Email,
                    Phone = KsefContactDataHelper.NormalizePhone(item.Contact?.Telephone1),
                    PartyType = (int)KsefOtherPartyType.Contractor,
                    InternalId = internalId,
                    IdentifierType = (int)identifierType,
                    AddedByUser = true
                };
            }
        }

        /// <summary>
        /// Checks in fixed order, and the first match wins: a non-blank internal id, then a NIP for
        /// PL, then a VAT-UE number for a non-PL EU country with VIES set, then any original NIP as
        /// Other, otherwise None. For example, a VIES-registered German contractor with a VAT-UE
        /// number and no internal id gets VatUE, while a US contractor with a tax number gets
        /// Other.
        /// </summary>
        private PartyIdentifierType GetIdentifierType(string normalizedNip, string oryginalNip, string normalizedVatUE, bool isVies, bool isCountryFromUE, bool isCountryPl, string internalId = null)
        {
            if (!string.IsNullOrEmpty(internalId?.Trim()))
            {
                return PartyIdentifierType.InternalId;
            }
            else if (!string.IsNullOrEmpty(normalizedNip) && isCountryPl)
            {
                return PartyIdentifierType.Nip;
            }
            else if (!string.IsNullOrEmpty(normalizedVatUE) && !isCountryPl && isVies && isCountryFromUE)
            {
                return PartyIdentifierType.VatUE;
            }
            else if (!string.IsNullOrEmpty(oryginalNip))
            {
                return PartyIdentifierType.Other;
            }
            return PartyIdentifierType.None;
        }

        /// <summary>
        /// Active contractors never trigger the prompt, because of the short-circuit. For an
        /// inactive one, answering No skips it and Yes keeps it.
        /// </summary>
        private bool ShouldSkipInactiveContractor(Contractor contractor)
        {
            return contractor.Status == Subjects.Interfaces.Contractors.Enum.ContractorStatus.Inactive &&
                _popupUIService.ShowMessage(
                    KsefRelatedPartiesMessages.ContractorIsInactive(contractor.Name, contractor.Shortcut),
                    PossibleResults.YesNo) == MessageResult.No;
        }

        /// <summary>
        /// Same rule for contact persons: an inactive person is kept only if the user confirms.
        /// </summary>
        private bool ShouldSkipInactiveContact(ContractorContactPersonDTO person)
        {
            return !person.IsActive &&
            _popupUIService.ShowMessage(
                KsefRelatedPartiesMessages.ContactPersonIsInactive(person.GetName()),
                PossibleResults.YesNo) == MessageResult.No;
        }

        /// <summary>
        /// Employee rows carry the contact's id and that contact's ContractorId, role Employee and
        /// identifier type None. No tax identifiers are filled in.
        /// </summary>
        private IEnumerable<KsefOtherPartyLight> EmployeePartyProvider(IEnumerable<int> ids)
        {
            var contactPersons = _contactsRepository.GetContactWithDetailsDtos(ids.ToList());
            foreach (var person in contactPersons)
            {
                if (ShouldSkipInactiveContact(person))
                    continue;

                yield return new KsefOtherPartyLight
                {
                    EmployeeId = person.Id,
                    ContractorId = person.ContractorId,
                    Name = person.GetName(),
                    Role = (int)KsefOtherPartyRole.Employee,
                    CountryCode = person.Country,
                    Address = person.GetFullAddress(),
                    Email = person.GetDefaultEmail(),
                    Phone = KsefContactDataHelper.NormalizePhone(person.GetDefaultBusinessPhone()),
                    PartyType = (int)KsefOtherPartyType.Employee,
                    IdentifierType = (int)PartyIdentifierType.None,
                    AddedByUser = true
                };
            }
        }

        /// <summary>
        /// A blank value gives null. Two characters after trimming are taken as the code as they
        /// are, with no case change; for example, " PL " gives "PL". Longer values are treated as
        /// country names and looked up, and an unknown name gives null.
        /// </summary>
        private string GetCountryCode(string country)
        {
            if (string.IsNullOrWhiteSpace(country))
                return null;

            var value = country.Trim();
            if (value.Length == 2)
            {
                return value;
            }

            return _countryRepository.GetByName(value)?.Shortcut;
        }

        /// <summary>
        /// Needs a non-empty SelectedItems list and a Yes to the confirmation prompt. Answering No
        /// returns an empty result and removes nothing.
        /// </summary>
        private OperationResult RemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            var ksefRelatedParties = _metadataDTOFactory.Create<KsefRelatedParties>(operationArgs);
            var dataXPath = operationArgs.DataXPath;
            var selectedIndexList = (List<int>)((Dictionary<string, object>)operationArgs.OperationParams)["SelectedItems"];
            if (selectedIndexList == null || selectedIndexList.Count == 0)
            {
                return new OperationResult(operationArgs,
                    KsefRelatedPartiesMessages.NoItemsSelectedForDeletion,
                    MessageSeverity.Error);
            }

            if (_popupUIService.ShowMessage(
                KsefRelatedPartiesMessages.ConfirmDeleteSelectedItems,
                PossibleResults.YesNo) == MessageResult.No)
            {
                return new OperationResult(operationArgs);
            }

            var deleteErrors = new List<string>();

            // Deletes from the highest index down so that each removal does not shift the rows
            // still to be deleted; for example, [1, 3] removes 3 and then 1. Indexes with no row
            // are skipped.
            foreach (var index in selectedIndexList.OrderByDescending(x => x))
            {
                if (dataXPath == OtherPartiesXPath && ksefRelatedParties.OtherParties.GetItem<KsefOtherPartyLight>(index, KsefOtherPartyLight.Props) != null)
                {
                    ksefRelatedParties.OtherParties.Delete(index);
                }
            }

            var result = _metadataDTOFactory.GetResult(ksefRelatedParties, operationArgs);

            if (deleteErrors.Count > 0)
            {
                result.AddMessages(deleteErrors, MessageSeverity.Warning, dataXPath);
            }

            return result;
        }

        /// <summary>
        /// Opens the related-parties edit form for the document Id taken from OperationParams, so
        /// Id must be present. The form refreshes after return, and the document's XML-generation
        /// flag is passed along for ExecuteUpdate to read on save.
        /// </summary>
        private OperationResult OpenKsefRelatedPartiesForm(ExecuteOperationArgs operationArgs)
        {
            var id = (int?)((Dictionary<string, object>)operationArgs.OperationParams)?["Id"];
            var openEditFormArgs = new OpenEditFormArgs("KsefRelatedParties", FormState.Edit);
            openEditFormArgs["DataName"] = "KsefRelatedParties";
            openEditFormArgs["LinkType"] = LinkType.ChangeCardIndex;
            openEditFormArgs["LinkServerMode"] = LinkServerMode.RefreshAfterReturn;
            openEditFormArgs.ItemId = id.Value;
            openEditFormArgs[GenerateKSeFDocumentXmlParameterName] = GenerateKSeFDocumentXml(operationArgs);
            var client = operationArgs.GetParam<ILinkClient>("LinkClient");
            if (client != null)
            {
                // Forwards the caller's link client, if any, to the opened form.
                openEditFormArgs.AddArg(client);
            }
            _metadataFormOpener.CardIndexOpenForm(openEditFormArgs);
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// A path counts as a document when the allocator can name its document data.
        /// </summary>
        private bool IsDocument(string dataXPath)
        {
            return _documentAllocator.GetDocumentDataName(dataXPath) != null;
        }

        /// <summary>
        /// Gives false when the path is not a document or the allocator returns no trade document;
        /// otherwise it returns the document's own flag.
        /// </summary>
        private bool GenerateKSeFDocumentXml(ExecuteOperationArgs operationArgs)
        {
            TradeBaseDocument match = null;
            if (IsDocument(operationArgs.DataXPath))
            {
                match = _documentAllocator.Create<TradeBaseDocument>(operationArgs);
            }

            if (match == null)
            {
                return false;
            }

            return match.GenerateKSeFDocumentXml;
        }
    }
}
