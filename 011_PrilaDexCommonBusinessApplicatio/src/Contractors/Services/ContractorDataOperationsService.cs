/*
 * Handles data operations for a contractor form whose data arrives as XML addressed by XPath.
 * GetOperations advertises which named operations exist for each contractor XPath,
 * CanExecuteOperation decides from the IsEdited flag whether one may run now, and ExecuteOperation
 * dispatches it to a handler. Most handlers wrap the incoming XML in a Contractor DTO through
 * metadataDTOFactory, read or change that DTO and build the result from it. Initialize fills
 * default kind and catalog ids, Validate attaches errors and warnings to fields, CopyAddress
 * copies the main address into the correspondence address, and RelatedValueChanged reports whether
 * a contact-person notification concerns this contractor. Separately, the constructor subscribes
 * to DataChangeInfo events and forwards contractor changes to FContractors.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.Common.Business.Interfaces;
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Business.Interfaces.CrossApplicationOperations;
using PrilaDex.Common.Business.Interfaces.Metadata;
using PrilaDex.Common.Business.Interfaces.Metadata.Repositories;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Subjects.Interfaces.Banking.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects;
using System.Xml.Linq;
using Symfonia.Common.Subjects.Contractors;
using Prism.Events;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using System.Xml;
using Symfonia.Common.Subjects.BankingInfos;
using PrilaDex.Common.Metadata.API.Enums;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Subjects.Contacts;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services
{
    public class ContractorDataOperationsService : IDataOperationsService
    {
        private readonly IDataToValuesService dataToValuesService;

        private readonly IParametersRepository parametersRepository;

        /// <summary>
        /// Built in the constructor from the injected event aggregator; it is kept only to hold the
        /// OnDataChange subscription.
        /// </summary>
        private readonly EventPubSubService PubSub;

        private readonly IOperationsPermissionsService permissionsService;

        private readonly IApplicationInfo applicationInfo;

        private readonly IContractorTradeDataRepository contractorTradeDataRepository;

        private readonly IDefaultContractorParameters defaultContractorParameters;

        private readonly IFkIntegrationSettingsRepository fkIntegrationSettingsRepository;

        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IBankAccountsService bankAccountsService;
        /// <summary>
        /// Lazy, so the repository is resolved only when ExecuteRelatedValueChanged meets a Create
        /// notification and must look a contact person up.
        /// </summary>
        private readonly Lazy<IContactPersonRepository> contactPersonRepository;
        /// <summary>
        /// Used with loginService only in the Create branch of ExecuteRelatedValueChanged, to
        /// decide whether the current user may see a newly created contact person.
        /// </summary>
        private readonly IPermissionsManager permissionsManager;
        private readonly ILoginService loginService;

        /// <summary>
        /// Compared with applicationInfo.ModuleCode: HMF enables the REGON and IDWew checks, FKF
        /// skips the group-permission check and turns a blocked bank account change into a warning,
        /// and each picks its own permission symbol in GivePermissionData.
        /// </summary>
        private const string moduleCodeHMF = "HMF";
        private const string moduleCodeFKF = "FKF";

        public ContractorDataOperationsService(
            IDataToValuesService dataToValuesService,
            IEventAggregator eventAggregator,
            IParametersRepository parametersRepository,
            IOperationsPermissionsService permissionsService,
            IApplicationInfo applicationInfo,
            IContractorTradeDataRepository contractorTradeDataRepository,
            IDefaultContractorParameters defaultContractorParameters,
            IFkIntegrationSettingsRepository fkIntegrationSettingsRepository,
            IMetadataDTOFactory metadataDTOFactory,
            IBankAccountsService bankAccountsService,
            Lazy<IContactPersonRepository> contactPersonRepository,
            IPermissionsManager permissionsManager,
            ILoginService loginService)
        {
            this.dataToValuesService = dataToValuesService;
            this.parametersRepository = parametersRepository;
            this.permissionsService = permissionsService;
            this.applicationInfo = applicationInfo;
            this.contractorTradeDataRepository = contractorTradeDataRepository;
            this.defaultContractorParameters = defaultContractorParameters;
            this.fkIntegrationSettingsRepository = fkIntegrationSettingsRepository;
            this.bankAccountsService = bankAccountsService;
            this.contactPersonRepository = contactPersonRepository;
            this.permissionsManager = permissionsManager;
            this.loginService = loginService;
            PubSub = new EventPubSubService(eventAggregator);
            // Subscribing here means every constructed instance reacts to each published
            // DataChangeInfo, independent of any operation call.
            PubSub.Subscribe<DataChangeInfo>(OnDataChange);
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Gates operations by edit state. Initialize and ViewRemainsOpenAfterUpdateWhenLink are
        /// always allowed, Validation and CopyAddress only while the form is edited,
        /// RelatedValueChanged only while it is not. With IsEdited true, CopyAddress gives true and
        /// RelatedValueChanged gives false.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams or a null stored value both fall back to false through the
            // null-conditional and ?? operators.
            var isEdited = (bool?)operationArgs.OperationParams?[OperationParametersConstants.IsEdited] ?? false;

            switch (operationArgs.OperationName)
            {
                case BuildInCCFOperations.Initialize:
                    return new OperationResult(operationArgs, true);
                case BuildInCCFOperations.Validation:
                case "CopyAddress":
                    return new OperationResult(operationArgs, isEdited);
                case "ViewRemainsOpenAfterUpdateWhenLink":
                    return new OperationResult(operationArgs, true);
                case "RelatedValueChanged":
                    return new OperationResult(operationArgs, !isEdited);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// The case list mirrors CanExecuteOperation; any other name yields the error result from
        /// ExecuteOperationNotImplemented.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case BuildInCCFOperations.Initialize:
                    return ExecuteInitialize(operationArgs);
                case BuildInCCFOperations.Validation:
                    return ExecuteValidate(operationArgs);
                case "CopyAddress":
                    return ExecuteCopyAddress(operationArgs);
                case "ViewRemainsOpenAfterUpdateWhenLink":
                    return ExecuteViewRemainsOpenAfterUpdateWhenLink(operationArgs);
                case "RelatedValueChanged":
                    return ExecuteRelatedValueChanged(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        /// <summary>
        /// Echoes the GetContractorBankAccount parameter as the operation's value, false when the
        /// key is absent; the cast throws if the stored value is not a bool.
        /// </summary>
        private OperationResult ExecuteViewRemainsOpenAfterUpdateWhenLink(ExecuteOperationArgs operationArgs)
        {
            bool getContractorBankAccount = false;

            if (operationArgs.OperationParams.ContainsKey("GetContractorBankAccount"))
            {
                getContractorBankAccount = (bool)operationArgs.OperationParams[OperationParametersConstants.GetContractorBankAccount];
            }

            return new OperationResult(operationArgs, getContractorBankAccount);
        }

        /// <summary>
        /// Tells the form whether a change to contact persons touches this contractor. Only
        /// notifications for the ContactPersons table with an id list count, and id 0 is skipped.
        /// For Update or Delete, an id must be among the persons already on the form. For Create,
        /// the stored person must belong to this contractor and the current user must be its
        /// supervisor or pass the VerifyAccess check. Example: ids {0, 7, 12}, Update, form persons
        /// {12}: 0 is dropped, 7 gives false, 12 gives true and the loop stops.
        /// </summary>
        private OperationResult ExecuteRelatedValueChanged(ExecuteOperationArgs operationArgs)
        {
            bool relatedDataChange = false;

            if (operationArgs.TryGetParam("DataNotificationArgs", out DataNotificationEventArgs notificationEventArgs) &&
                notificationEventArgs != null &&
                notificationEventArgs.IdsList != null &&
                notificationEventArgs.TableName == "ContactPersons")
            {
                var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

                var contractorContactPersonsIds = contractor.ContactPersonList.GetIdentifiers();
                var contactPersonIds = notificationEventArgs.IdsList.Select(x => x.Id).Where(x => x != 0);
                
                foreach(var id in contactPersonIds)
                {
                    // Each id overwrites relatedDataChange, so only the break below keeps a match;
                    // change types not listed leave the previous value.
                    switch (notificationEventArgs.ChangeType)
                    {
                        case PrilaDex.Common.Metadata.API.Events.DataChangeType.Update:
                        case PrilaDex.Common.Metadata.API.Events.DataChangeType.Delete:
                            relatedDataChange = contractorContactPersonsIds.Contains(id);
                            break;
                        case PrilaDex.Common.Metadata.API.Events.DataChangeType.Create:
                            var contactPerson = contactPersonRepository.Value.GetContactWithContractor(id);
                            relatedDataChange = contactPerson != null &&
                                                contactPerson.ContractorId.HasValue &&
                                                contractor.Id.Value == contactPerson.ContractorId.Value &&
                                                loginService.CurrentUser != null &&
                                                (
                                                loginService.CurrentUser.Id == contactPerson.SupervisorId
                                                || permissionsManager.VerifyAccess(new[]
                                                {
                                                    "{'Symfonia':'1000','SymfoniaERP':'CMF1000'}" // Baza Kontrahentów    
                                                })
                                                );
                            break;
                    }

                    if (relatedDataChange)
                        break;
                }
            }

            // The answer is returned under the RelatedDataChange key of an Ok result; it stays
            // false when the notification does not qualify.
            var result = Result.Ok(operationArgs);
            result["RelatedDataChange"] = relatedDataChange;

            return result;
        }

        /// <summary>
        /// Reacts only to events for the root Contractor XPath. The type string maps to the
        /// matching enum value and unknown strings stay Update. FContractors is then notified with
        /// the record id and an empty Guid.
        /// </summary>
        private void OnDataChange(DataChangeInfo info)
        {
            if (info.DataName.Equals(XPathExtensions.JoinWithRoot("Contractor")))
            {
                Symfonia.Common.Defs.DataChangeType type = Symfonia.Common.Defs.DataChangeType.Update;
                switch (info.Type)
                {
                    case "Create":
                        type = Symfonia.Common.Defs.DataChangeType.Create;
                        break;
                    case "Update":
                        type = Symfonia.Common.Defs.DataChangeType.Update;
                        break;
                    case "Delete":
                        type = Symfonia.Common.Defs.DataChangeType.Delete;
                        break;
                }
                Symfonia.Common.Subjects.Contractors.FContractors.InvokeContractorChanged(new CIdentifier(info.RecId, Guid.Empty), type);
            }
        }

        /// <summary>
        /// Reads an id parameter stored either as int or as numeric string: 15 or "15" gives 15,
        /// while "abc", a double or a missing key gives null.
        /// </summary>
        private int? LookupDefaultId(Dictionary<string, object> pp, string name)
        {
            object url;
            if (pp.TryGetValue(name, out url))
            {
                int id;
                if (url is int)
                {
                    id = (int)url;
                    return id;
                }
                else if (url is string && int.TryParse(url as string, out id))
                {
                    return id;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs only when Data is an XDocument and parameters exist; otherwise the data goes back
        /// unchanged. Priority for kind and catalog: a non-zero parameter wins, then a non-zero
        /// value already in the data, then defaultContractorParameters; a null default leaves 0.
        /// Example: KindId "0", contractor kind 0, default 4 gives kind 4.
        /// </summary>
        private OperationResult ExecuteInitialize(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.Data is XDocument && operationArgs.OperationParams != null)
            {
                var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);
                if (operationArgs.TryGetParam("InitialData", out Contractor initial))
                {
                    // Supplied initial data keeps the catalog, kind and marker read from the
                    // incoming XML before it replaces the DTO.
                    initial.CatalogId.Value = contractor.CatalogId.Value;
                    initial.ContractorKindId.Value = contractor.ContractorKindId.Value;
                    initial.MarkerId.Value = contractor.MarkerId.Value;
                    contractor = initial;
                    // Data is swapped for the initial DTO's XML so the result returned at the end
                    // carries it.
                    operationArgs.Data = ((MetadataDTOWrapper)initial).Xml;
                }
                var p = operationArgs.OperationParams;

                // Template == 0: czystek
                object x;
                int xt = 0;
                if (p.TryGetValue(OperationParametersConstants.Template, out x))
                {
                    // The cast throws unless Template is stored as an int; an absent Template
                    // counts as 0.
                    xt = (int)x;
                }
                // The kind id is defaulted only for template 0; with a non-zero template the kind
                // is left as it came.
                if (xt == 0)
                {
                    var kindId = LookupDefaultId(p, "KindId");
                    if (!kindId.HasValue || kindId.Value == 0)
                    {
                        if (contractor.ContractorKindId.Value == 0)
                        {
                            kindId = defaultContractorParameters.GetKindId();
                            if (kindId.HasValue)
                            {
                                contractor.ContractorKindId.Value = kindId.Value;
                            }
                        }
                    }
                    else
                    {
                        contractor.ContractorKindId.Value = kindId.Value;
                    }
                }

                // Unlike the kind, the catalog is defaulted for every template value.
                var catalogId = LookupDefaultId(p, "CatalogId");
                if (!catalogId.HasValue || catalogId.Value == 0)
                {
                    if (contractor.CatalogId.Value == 0)
                    {
                        catalogId = defaultContractorParameters.GetCatalogId();
                        if (catalogId.HasValue)
                        {
                            contractor.CatalogId.Value = catalogId.Value;
                        }
                    }
                }
                else
                {
                    contractor.CatalogId.Value = catalogId.Value;
                }
            }
            return new OperationResult(operationArgs, operationArgs.Data);
        }

        /// <summary>
        /// Requires at least one contractor group with HasRight set; in the FKF module the check is
        /// skipped and null returned. Children are addressed by 1-based XPath position, null values
        /// are ignored and the loop ends at the first true. Example: three groups with false, null,
        /// true stop after the third. With no children, or none true, an error message pointing at
        /// the groups node is returned.
        /// </summary>
        private DataFieldMessage ValidatePermissionGroups(ExecuteOperationArgs operationArgs)
        {
            if (applicationInfo.ModuleCode == moduleCodeFKF)
            {
                return null;
            }

            bool isAnyGroupChecked = false;
            var xpath = XPathExtensions.Join(XPathExtensions.Root, operationArgs.DataXPath, "ContractorsGroupPermissions");

            var childrenOfGroupPermissions = this.dataToValuesService.GetNumberOfChildren(operationArgs.Data, xpath);
            for (var i = 0; !isAnyGroupChecked && i < childrenOfGroupPermissions; ++i)
            {
                string groupPermissionXPath = XPathExtensions.Join(xpath, "ContractorsGroupPermission") + String.Format("[{0}]", i + 1);
                string nameGroupAndHasRight = XPathExtensions.Join(groupPermissionXPath, "HasRight");

                var shortcutIsExists = dataToValuesService.GetValueByXPath(operationArgs.Data, nameGroupAndHasRight, typeof(bool)) as bool?;

                if (shortcutIsExists != null)
                {
                    isAnyGroupChecked = isAnyGroupChecked || (bool)shortcutIsExists;
                }
            }

            if (!isAnyGroupChecked)
            {
                return new DataFieldMessage
                {
                    XPath = xpath,
                    Message = "Grupy kontrahenta: Nie zaznaczono żadnej grupy.",
                    Severity = MessageSeverity.Error
                };
            }
            return null;
        }

        /// <summary>
        /// Runs the DTO's schema validation first; the further checks below apply only when the
        /// operation targets the root Contractor XPath. All messages are attached to the DTO, and
        /// GetResult builds the returned result from it.
        /// </summary>
        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            var moduleCode = this.applicationInfo.ModuleCode;

            ((MetadataDTOWrapper)contractor).Validate();

            // Walidacja, która nie jest częścią schematu FieldValidators:
            if (String.Equals(operationArgs.DataXPath, XPathExtensions.JoinWithRoot("Contractor")))
            {
                var shortcut = contractor.Shortcut.Value ?? "";
                // A code longer than the configured maximum is an error only while no documents
                // reference the contractor, so referenced contractors keep long codes. Example:
                // maximum 10, code of 12 characters, no references: error.
                int shortcutMaxLength = this.parametersRepository.MaxContractorShortcutLength();

                if (shortcutMaxLength < shortcut.Length)
                {
                    if (!contractorTradeDataRepository.IsContractorReferencedInDocuments(contractor.Id.Value))
                    {
                        contractor.Shortcut.AddError(String.Format("Kod: Maksymalna długość zadeklarowana w parametrach pracy to {0}.", shortcutMaxLength));
                    }
                }

                var countryCode = contractor.MainAddress.Country.Value ?? "";

                contractor.MainAddress.PostalCodeValidate(null, false);
                contractor.CorespondenceAddress.PostalCodeValidate(null, false);

                // When the first permission record grants access, the NIP messages below drop from
                // Error to Warning; an empty list keeps Error.
                var errorSeverity = MessageSeverity.Error;
                var permissionGivesAccess = GivePermissionData(moduleCode).FirstOrDefault()?.Access ?? false;
                if (permissionGivesAccess)
                {
                    errorSeverity = MessageSeverity.Warning;
                }
                var nip = contractor.Nip.Value ?? "";

                // A duplicated NIP is only ever a warning, whatever the permission.
                if (contractorTradeDataRepository.IsContractorNipDuplicated(nip, contractor.Id.Value))
                {
                    contractor.Nip.AddWarning("NIP: Istnieje już kontrahent o tym samym numerze NIP.");
                }

                // With an empty country code StartsWith("") is true, so the VIES prefix message
                // cannot appear.
                if (contractor.Vies?.Value == true && !nip.StartsWith(countryCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    contractor.Nip.AddMessage("NIP: Pierwsze dwa znaki numeru NIP są różne od kodu kraju kontrahenta. Upewnij się, że dane są poprawne.", errorSeverity);
                }

                // The structural check applies only to a non-empty NIP of a PL contractor without
                // an R: or P: prefix. A leading PL is cut off first, and a message appears only
                // when the check itself succeeds and reports a failed control.
                if (!string.IsNullOrEmpty(nip) && countryCode == "PL" && !nip.StartsWith("R:", StringComparison.InvariantCultureIgnoreCase) && !nip.StartsWith("P:", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (nip.StartsWith("PL", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(nip))
                    {
                        // Usuwamy symbol kraju z przodu numeru
                        nip = nip.Substring(2);
                    }

                    if (FPersons.CheckNIP(nip, out var isNIPControl).Success)
                    {
                        if (!isNIPControl)
                        {
                            contractor.Nip.AddMessage("NIP: Podany numer NIP jest niezgodny ze zdefiniowaną w ustawieniach strukturą numeru.", errorSeverity);
                        }
                    }
                }

                var firstName = contractor.FirstName.Value;
                var surName = contractor.SurName.Value;

                // First name and surname are required only for the two natural-person subject
                // values matched here.
                switch (contractor.Subject?.Value)
                {
                    case "Osoba fizyczna":
                    case "Osoba fizyczna (firma)":
                        if (string.IsNullOrEmpty(firstName))
                        {
                            contractor.FirstName.AddError("Imię kontrahenta nie może być puste");
                        }
                        if (string.IsNullOrEmpty(surName))
                        {
                            contractor.SurName.AddError("Nazwisko kontrahenta nie może być puste");
                        }
                        break;
                }

                // A duplicate FK id is a warning, checked within the contractor's kind (0 when
                // absent), and skipped when the id is empty or under the one integration type
                // excluded here.
                var idFk = contractor.IdFk.Value ?? "";
                int contractorKindId = contractor.ContractorKindId?.Value ?? 0;
                if (!string.IsNullOrEmpty(idFk) && fkIntegrationSettingsRepository.GetIntegrationType() != FkIntegrationType.SymfoniaFKw2013 && contractorTradeDataRepository.IsContractorIdFkDuplicated(idFk, contractor.Id.Value, contractorKindId))
                {
                    contractor.IdFk.AddWarning("Id FK: Wartość id FK nie jest unikalna.");
                }

                // Unlike the NIP, a duplicated code is an error; a null code is tested as an empty
                // string.
                if (contractorTradeDataRepository.IsContractorShortcutDuplicated(contractor.Id.Value, shortcut))
                {
                    contractor.Shortcut.AddError("Kod: Kontrahent o kodzie " + shortcut + " już istnieje.");
                }

                // The group message is attached to the contractor as a whole, always as an error.
                var validationMessage = ValidatePermissionGroups(operationArgs);
                if (validationMessage != null)
                {
                    contractor.AddMessage(validationMessage.Message, MessageSeverity.Error);
                }

                // REGON is checked only in HMF. A failed control takes precedence over a failed
                // format, so at most one warning appears.
                var regon = contractor.Regon.Value ?? "";
                if (!string.IsNullOrEmpty(regon) && moduleCode == moduleCodeHMF)
                {
                    bool control = true;
                    bool regExResult = true;

                    if (FPersons.CheckREGON(regon, out regExResult, out control).Success)
                    {
                        if (!control)
                        {
                            contractor.Regon.AddMessage("REGON: Podany numer REGON jest niezgodny ze zdefiniowaną w ustawieniach strukturą numeru.", MessageSeverity.Warning);
                        }
                        else if (!regExResult)
                        {
                            contractor.Regon.AddMessage("REGON: Podany format numeru REGON jest niezgodny ze zdefiniowaną w ustawieniach strukturą numeru.", MessageSeverity.Warning);
                        }
                    }
                }
                // In HMF, a non-empty IDWew must be exactly five digits: "01234" passes, "1234" or
                // "12a45" warns. char.IsDigit also accepts Unicode digits other than 0-9.
                var idwew = contractor.IDWew.Value;
                if (!string.IsNullOrEmpty(idwew) && moduleCode == moduleCodeHMF)
                {
                    if (idwew.Length != 5 || !idwew.All(char.IsDigit))
                    {
                        contractor.IDWew.AddMessage("Nieprawidłowy format pola IDWew (musi się składać z 5 cyfr).", MessageSeverity.Warning);
                    }
                }

                // The e-mail is trimmed in place before checking, so the trimmed value also goes
                // back in the result.
                contractor.ContactPerson.Email.Value = contractor.ContactPerson.Email.Value?.Trim();
                if (!FEmails.IsEmailValid(contractor.ContactPerson.Email.Value, true))
                {
                    contractor.ContactPerson.Email.AddError("Niepoprawny adres e-mail");
                }

                // A deferred query ordered by Position; each loop below re-runs it over the
                // current items.
                var bankAccountList = contractor.BankAccounts.GetItems<BankAccount>().OrderBy(x => x.Position.Value);

                if (contractor.BankAccounts.Count > 0 && bankAccountList != null)
                {
                    foreach (var bankAccount in bankAccountList)
                    {
                        var bankAccountNumber = bankAccount.AccountNo.Value;

                        // Only numbers that look Polish (26 digits, optionally PL-prefixed) get
                        // the NRB control-digit check; others pass here silently.
                        if (IsIncorrectPolishAccountNumber(bankAccountNumber))
                        {
                            bankAccount.AddWarning($"Numer rachunku: Podany numer rachunku bankowego '{bankAccountNumber}' nie jest prawidłowym numerem NRB. Nieprawidłowe cyfry kontrolne.");
                        }
                    }
                }

                // Each account is compared with accounts of higher position after the IBAN country
                // code is removed. Both positions of a reported pair are remembered, so further
                // matches involving either are not reported. Example: positions 1, 2, 3 with one
                // number: 1 vs 2 adds an error to 1; 1 vs 3 and 2 vs 3 are skipped, giving one
                // error.
                if (contractor.BankAccounts.Count > 1 && bankAccountList != null)
                {
                    List<int> duplicationsToIgnore = new List<int>();
                    foreach (var current in bankAccountList)
                    {
                        var currentBankAccNo = current.AccountNo.Value;
                        var normalizedCurrentBankingAccNo = FBankingInfos.RemoveIBANCountryCode(currentBankAccNo);
                        var biggerPositionBankAccs = contractor.BankAccounts.GetItems<BankAccount>().Where(x => x.Position > current.Position).OrderBy(x => x.Position);
                        if (normalizedCurrentBankingAccNo != null)
                        {
                            foreach (var ba in biggerPositionBankAccs)
                            {
                                var normalizedBankingAccNo = FBankingInfos.RemoveIBANCountryCode(ba.AccountNo.Value);
                                if (normalizedCurrentBankingAccNo.Equals(normalizedBankingAccNo))
                                {
                                    if (!duplicationsToIgnore.Contains(current.Position.Value) && !duplicationsToIgnore.Contains(ba.Position.Value))
                                    {
                                        duplicationsToIgnore.Add(current.Position.Value);
                                        duplicationsToIgnore.Add(ba.Position.Value);
                                        current.AddError("Numery rachunków bankowych nie mogą się powtarzać. Powtórzono rachunek: " + normalizedCurrentBankingAccNo);
                                    }
                                }
                            }
                        }
                    }
                }

                // Only stored accounts (non-zero Id or non-empty Guid) with a non-blank number are
                // compared with their saved version; a changed number is reported when no
                // confirmation is required, otherwise any error from MayEditAccount is attached.
                if (contractor.BankAccounts.Count > 0 && bankAccountList != null)
                {
                    foreach (var bankAccount in bankAccountList)
                    {
                        if (!String.IsNullOrWhiteSpace(bankAccount.AccountNo.Value))
                        {
                            if (bankAccount.Id.Value != 0 || bankAccount.Guid.Value != Guid.Empty)
                            {
                                FBankingInfos.GetAccount(new CIdentifier(bankAccount.Id.Value, bankAccount.Guid.Value), out IAccount oldBankAccount);
                                if (!AreAccountNumbersTheSame(bankAccount.AccountNo.Value, oldBankAccount.AccountNo))
                                {
                                    var canEditAccount = FBankingInfos.MayEditAccount(new CIdentifier(bankAccount.Id.Value, bankAccount.Guid.Value), out _, out var dataChangeRequiresConfirmation);
                                    if (!dataChangeRequiresConfirmation)
                                    {
                                        InformAboutInvalidAccountNoChange(moduleCode, bankAccount, oldBankAccount);
                                    }
                                    else if (canEditAccount.Error)
                                    {
                                        bankAccount.AddError(canEditAccount.ToStringShort());
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// The same situation is a warning in FKF, saying the documents will be updated, and an
        /// error in every other module.
        /// </summary>
        private void InformAboutInvalidAccountNoChange(string moduleCode, BankAccount bankAccount, IAccount oldBankAccount)
        {
            if (moduleCode == moduleCodeFKF)
            {
                bankAccount.AddWarning($"Rachunek bankowy {oldBankAccount.AccountNo} został użyty na dokumencie. " +
                                        $"Zmiana spowoduje zaktualizowanie danych rachunku na dokumentach.");
            }
            else
            {
                bankAccount.AddError($"Rachunek bankowy {oldBankAccount.AccountNo} został użyty w dokumentach. " +
                                        $"Zmiana danych jest niemożliwa.");
            }
        }

        /// <summary>
        /// Both numbers are normalized to NRB form before comparing, so numbers that normalize
        /// identically count as unchanged.
        /// </summary>
        private bool AreAccountNumbersTheSame(string first, string second)
        {
            FBankingInfos.NormalizeToNRBAccount(first, out var first_normalized);
            FBankingInfos.NormalizeToNRBAccount(second, out var second_normalized);

            return string.Equals(first_normalized, second_normalized);
        }

        /// <summary>
        /// The number is upper-cased so a lowercase pl prefix, which the case-insensitive pattern
        /// accepts, reaches the NRB check in upper case.
        /// </summary>
        private bool IsIncorrectPolishAccountNumber(string bankAccountNumber)
        {
            return IsPolishAccountNumber(bankAccountNumber) && !bankAccountsService.IsAccountNRB(bankAccountNumber.ToUpper());
        }

        private bool IsPolishAccountNumber(string bankAccountNumber)
        {
            // Matches exactly 26 digits or PL followed by 26 digits: a 28-character PL number
            // matches, 27 bare digits do not.
            var pattern = @"^\d{26}$|^PL\d{26}$";

            return bankAccountNumber != null && Regex.IsMatch(bankAccountNumber, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Picks the permission symbol that can relax the NIP messages for FKF or HMF; any other
        /// module gets an empty list, so those messages stay errors.
        /// </summary>
        private List<PermissionData> GivePermissionData(string moduleCode)
        {
            if (moduleCode == moduleCodeFKF)
            {
                return permissionsService.GetPermissionsData(new List<string> { "INN_NIP" });
            }
            if (moduleCode == moduleCodeHMF)
            {
                return permissionsService.GetPermissionsData(new List<string> { "HMF2333" });
            }

            return new List<PermissionData>();
        }

        /// <summary>
        /// Overwrites all seven correspondence fields with the main address, nulls included, so no
        /// old correspondence value survives.
        /// </summary>
        private OperationResult ExecuteCopyAddress(ExecuteOperationArgs operationArgs)
        {
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            contractor.CorespondenceAddress.PostalCode.Value = contractor.MainAddress.PostalCode.Value;
            contractor.CorespondenceAddress.Place.Value = contractor.MainAddress.Place.Value;
            contractor.CorespondenceAddress.Street.Value = contractor.MainAddress.Street.Value;
            contractor.CorespondenceAddress.HouseNo.Value = contractor.MainAddress.HouseNo.Value;
            contractor.CorespondenceAddress.ApartmentNo.Value = contractor.MainAddress.ApartmentNo.Value;
            contractor.CorespondenceAddress.Province.Value = contractor.MainAddress.Province.Value;
            contractor.CorespondenceAddress.Country.Value = contractor.MainAddress.Country.Value;

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Public because both dispatchers use it as their default; the error text names the
        /// operation and the data XPath.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error, null);
        }

        /// <summary>
        /// Advertises the operations per XPath: validation, initialization and the bank-account
        /// flag on the root, CopyAddress on MainAddress and RelatedValueChanged on
        /// ContactPersonList; any other XPath gets an empty list. These names must stay in step
        /// with the two switches above.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();

            var buildIn = "BuildIn";
            if (dataXPath == XPathExtensions.JoinWithRoot("Contractor"))
            {
                operations.Add(new DataOperation(dataXPath, BuildInCCFOperations.Validation, buildIn));
                operations.Add(new DataOperation(dataXPath, BuildInCCFOperations.Initialize, buildIn));
                operations.Add(new DataOperation(dataXPath, "ViewRemainsOpenAfterUpdateWhenLink", buildIn));
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot("Contractor", "MainAddress"))
            {
                operations.AddRange(new List<DataOperation>
                {
                    new DataOperation(dataXPath, "CopyAddress", buildIn),
                });
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot("Contractor", "ContactPersonList"))
            {
                operations.AddRange(new List<DataOperation>
                {
                    new DataOperation(dataXPath, "RelatedValueChanged", buildIn),
                });
            }

            return operations;
        }

        /// <summary>
        /// CRUD operation names get null before any lookup; other names are searched in the list
        /// GetOperations builds for the XPath.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            var operations = GetOperations(dataXPath);
            return operations.GetOperationByName(operationName);
        }

        /// <summary>
        /// Builds a new array on each read, holding the three XPaths that GetOperations recognizes.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new string[]
                {
                    XPathExtensions.JoinWithRoot("Contractor"),
                    XPathExtensions.JoinWithRoot("Contractor", "MainAddress"),
                    XPathExtensions.JoinWithRoot("Contractor", "ContactPersonList"),
                };
            }
        }
    }
}
