/*
 * Handles the "ValueChanged" event for contractor data. It does this by building a Contractor
 * object from the operation arguments, reading the changed field's path and old/new values from
 * the "EventParams" entry, and sending the call to one handler per field. Each handler updates the
 * dependent fields on that same Contractor, such as name, shortcut, NIP, payment deadline or sale
 * kind, and then returns metadataDTOFactory.GetResult for it. The handlers look values up in trade
 * dictionaries, the "Kraje" country dictionary, parameters and document references. Any operation
 * name other than "ValueChanged" gets a not-implemented result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Business.Infrastructure.Helpers;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.Enums;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services
{
    public class ContractorEventsDataOperationsService : IDataOperationsService
    {
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IDictionaryElementsRepository dictionaryElementsRepository;
        private readonly IParametersRepository parametersRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IContractorTradeDataRepository contractorTradeDataRepository;
        private readonly IApplicationInfo applicationInfo;
        /// <summary>
        /// NIP value that ShouldNipBeFormatted skips, compared ignoring case, so "brak" is also
        /// left unformatted.
        /// </summary>
        private const string Absence = "BRAK";

        public ContractorEventsDataOperationsService(ITradeDictionaryElementsService tradeDictionaryElementsService,
            IDictionaryElementsRepository dictionaryElementsRepository, IParametersRepository parametersRepository,
            IMetadataDTOFactory metadataDTOFactory, IContractorTradeDataRepository contractorTradeDataRepository,
            IApplicationInfo applicationInfo)
        {
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.parametersRepository = parametersRepository;
            this.contractorTradeDataRepository = contractorTradeDataRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.applicationInfo = applicationInfo;
        }

        /// <summary>
        /// Builds the result for unsupported operations, with a Polish message that names both the
        /// operation and the data path; CanExecuteOperation and ExecuteOperation both fall back to
        /// it.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana");
        }

        #region IDataOperationsService

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The name comparison is ordinal and case-sensitive, so "valuechanged" goes to the
            // not-implemented result.
            if (operationArgs.OperationName == "ValueChanged")
            {
                return CanExecuteValueChanged(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ValueChanged")
            {
                return ExecuteValueChanged(operationArgs);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Every data path gets the same single built-in "ValueChanged" operation.
            return new DataOperation[]
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn")
            };
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names return null before any lookup; other names are matched against the
            // one-item list from GetOperations.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        #endregion
        
        #region CommonContractorOperations

        /// <summary>
        /// Zdarzenia dotyczące głównych danych kontrahenta.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("Contractor"),
        };

        private OperationResult CanExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // Allows the event with no checks; validation happens inside the field handlers.
            return new OperationResult(operationArgs, true);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // Each handler edits this one Contractor instance, and its result comes from passing
            // the instance to GetResult.
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            ExecuteEventOperationParams eventParams = null;
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                // The entry stays null when the key is absent or holds another type; the field
                // checks below read FieldPath from it.
                eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            }

            // The checks run in order and the first field whose path matches wins. A path that
            // matches none of them returns a result built from the arguments alone.
            if (contractor.Name.IsField(eventParams.FieldPath))
            {
                return ExecuteNameValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.SurName.IsField(eventParams.FieldPath))
            {
                return ExecuteSurNameValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.FirstName.IsField(eventParams.FieldPath))
            {
                return ExecuteFirstNameValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.Pesel.IsField(eventParams.FieldPath))
            {
                // PESEL and REGON share one handler; only the prefix written into the NIP differs.
                return ExecutePeselRegonValueChanged(operationArgs, eventParams, "P:", contractor);
            }

            if (contractor.Regon.IsField(eventParams.FieldPath))
            {
                return ExecutePeselRegonValueChanged(operationArgs, eventParams, "R:", contractor);
            }

            if (contractor.PayRegistryId.IsField(eventParams.FieldPath))
            {
                return ExecutePayRegistryIdValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.PriceTypeId.IsField(eventParams.FieldPath))
            {
                return ExecutePriceTypeIdValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.Subject.IsField(eventParams.FieldPath))
            {
                return ExecuteSubjectValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.PaymentFormId.IsField(eventParams.FieldPath))
            {
                // This handler returns nothing, so the result is built here.
                ExecutePaymentFormValueChanged(eventParams, contractor);
                return metadataDTOFactory.GetResult(contractor, operationArgs);
            }

            if (contractor.MainAddress.Country.IsField(eventParams.FieldPath))
            {
                return ExecuteCountryValueChanged(operationArgs, eventParams, contractor);
            }
            
            if (contractor.Vies.IsField(eventParams.FieldPath))
            {
                return ExecuteViesValueChanged(operationArgs, eventParams, contractor);
            }

            if (contractor.Nip.IsField(eventParams.FieldPath))
            {
                return ExecuteNipValueChanged(operationArgs, eventParams, contractor);
            }

            return new OperationResult(operationArgs);
        }

        private void ExecutePaymentFormValueChanged(ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            // A null new value resets the deadline to 0. A value that is not an int, or an id with
            // no element in "PaymentForms", leaves the deadline unchanged.
            if (eventParams.NewValue != null)
            {
                var id = eventParams.NewValue as int?;
                if (id != null)
                {
                    var paymentForm = tradeDictionaryElementsService.GetElement("PaymentForms", id.Value) as TradeDictionaryElement;
                    if (paymentForm != null)
                    {
                        // The deadline takes the day count of the chosen payment form. The
                        // PayRegistryId handler also calls this method with parameters it builds
                        // itself.
                        contractor.PaymentFormDeadline.Value = paymentForm.Days;
                    }
                }
            }
            else
            {
                contractor.PaymentFormDeadline.Value = 0;
            }
        }

        private OperationResult ExecuteSubjectValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            if (eventParams.NewValue != null)
            {
                // Only checks whether the text contains "fizyczna". A new value that is not a
                // string makes newVal null, so nothing moves.
                var newVal = (eventParams.NewValue as string)?.Contains("fizyczna");
                var oldVal = (eventParams.OldValue as string)?.Contains("fizyczna");
                // The names move only when the state flips. With old "firma" and new "osoba
                // fizyczna", newVal is true and oldVal is false, so the contact person's names go
                // into the contractor's own fields. A null old value also counts as a flip.
                if (newVal != null && newVal != oldVal)
                {
                    if (newVal.Value)
                    {
                        contractor.FirstName.Value = contractor.ContactPerson.FirstName.Value;
                        contractor.SurName.Value = contractor.ContactPerson.SurName.Value;
                        contractor.ContactPerson.FirstName.Value = "";
                        contractor.ContactPerson.SurName.Value = "";
                    }
                    else
                    {
                        // Switching the other way moves the contractor's own first name and
                        // surname into the contact person and clears the contractor's fields.
                        contractor.ContactPerson.FirstName.Value = contractor.FirstName.Value;
                        contractor.ContactPerson.SurName.Value = contractor.SurName.Value;
                        contractor.FirstName.Value = "";
                        contractor.SurName.Value = "";
                    }
                }
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecutePayRegistryIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            if (eventParams.NewValue != null)
            {
                var newVal = eventParams.NewValue as int?;
                // The old value may arrive as a string. Null or "" counts as no previous id;
                // anything else goes through Convert.ToInt32, so old "7" and new 7 compare equal
                // and nothing happens. A non-numeric string throws FormatException.
                var oldVal = eventParams.OldValue != null && (eventParams.OldValue as string) != "" ? Convert.ToInt32(eventParams.OldValue) : (int?) null;
                if (newVal != null && newVal != oldVal)
                {
                    var paymentRegistry = tradeDictionaryElementsService.GetElement("PaymentRegistries", newVal.Value) as TradeDictionaryElement;
                    if (paymentRegistry != null)
                    {
                        // A registry with no payment form sets the id to 0. Boxing that null int?
                        // gives a null NewValue, so the call below also resets the deadline to 0.
                        contractor.PaymentFormId.Value = paymentRegistry.PaymentFormId.GetValueOrDefault();
                        var eventOperationParams = new ExecuteEventOperationParams { NewValue = paymentRegistry.PaymentFormId };
                        ExecutePaymentFormValueChanged(eventOperationParams, contractor);
                    }
                }
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecutePriceTypeIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            if (eventParams.NewValue != null)
            {
                var newVal = eventParams.NewValue as int?;
                var oldVal = eventParams.OldValue != null && (eventParams.OldValue as string) != "" ? Convert.ToInt32(eventParams.OldValue) : (int?) null;
                if (newVal != null && newVal != oldVal)
                {
                    // An id not found in "SellingPriceTypes" resets SaleKindId to 0 instead of
                    // keeping the old sale kind.
                    var sellingPriceType = tradeDictionaryElementsService.GetElement("SellingPriceTypes", newVal.Value) as TradeDictionaryElement;
                    if (sellingPriceType != null)
                    {
                        contractor.SaleKindId.Value = sellingPriceType.SaleKindId;
                    }
                    else
                    {
                        contractor.SaleKindId.Value = 0;
                    }
                }
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private void AddShortcutModification(string nameValue, Contractor contractor)
        {
            // Skrót kontrahenta jest nagłówkiem do całego zbioru dokumentów i musi zostać zdefiniowany PRZED wystawieniem pierwszego dokumentu. 
            if (!contractorTradeDataRepository.IsContractorReferencedInDocuments(contractor.Id.Value))
            {
                // Truncates to the configured maximum. With a maximum of 5, "Kowalski" becomes
                // "Kowal". A null name gives a null shortcut, because the length test is false for
                // null.
                var maxShortcutLength = parametersRepository.MaxContractorShortcutLength();
                contractor.Shortcut.Value = nameValue?.Length > maxShortcutLength ? nameValue.Substring(0, maxShortcutLength) : nameValue;
            }
        }

        private OperationResult ExecuteNameValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            var shortcutValue = contractor.Shortcut.Value;
            var oldValue = eventParams.OldValue?.ToString();
            var nameValue = eventParams.NewValue?.ToString();
            // The shortcut follows the name only when it looks derived from the old name: empty,
            // equal to it, or a prefix of it. With shortcut "Kowal", old name "Kowalski" and new
            // name "Nowak", the shortcut becomes "Nowak". A typed shortcut such as "ABC" stays.
            if (String.IsNullOrEmpty(shortcutValue) || shortcutValue.Equals(oldValue) || (oldValue != null && oldValue.StartsWith(shortcutValue)))
            {
                AddShortcutModification(nameValue, contractor);
            }
            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecuteSurNameValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            var nameValue = contractor.Name.Value;
            var firstNameValue = contractor.FirstName.Value;
            var oldSurNameValue = eventParams.OldValue?.ToString();
            var newSurNameValue = eventParams.NewValue?.ToString();
            // Name is kept as "surname firstname". An empty name, or one equal to the old surname,
            // becomes the new surname.
            if (String.IsNullOrWhiteSpace(nameValue) || nameValue.Equals(oldSurNameValue))
            {
                contractor.Name.Value = newSurNameValue;
            }
            else if (nameValue.Equals(firstNameValue))
            {
                // A name that holds only the first name gets the new surname in front: "Jan" with
                // surname "Nowak" gives "Nowak Jan".
                contractor.Name.Value = $"{newSurNameValue} {nameValue}";
            }
            else if (!String.IsNullOrEmpty(oldSurNameValue) && nameValue.StartsWith(oldSurNameValue))
            {
                // Replaces the old surname prefix: "Nowak Jan" with old "Nowak" and new "Kowalski"
                // gives "Kowalski Jan".
                contractor.Name.Value = $"{newSurNameValue}{nameValue.Remove(0, oldSurNameValue.Length)}";
            }
            // Compares with the field's original value, not the value read above, so an earlier
            // change to Name that is still in place also refreshes the shortcut.
            if (contractor.Name.GetOriginalValue() != contractor.Name.Value)
            {
                AddShortcutModification(contractor.Name.Value, contractor);
            }
            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecuteFirstNameValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            var nameValue = contractor.Name.Value;
            var surNameValue = contractor.SurName.Value;
            var oldFirstNameValue = eventParams.OldValue?.ToString();
            var newFirstNameValue = eventParams.NewValue?.ToString();
            // Mirrors the surname handler, with the first name at the end of Name.
            if (String.IsNullOrWhiteSpace(nameValue) || nameValue.Equals(oldFirstNameValue))
            {
                contractor.Name.Value = newFirstNameValue;
            }
            else if (nameValue.Equals(surNameValue))
            {
                // A name that holds only the surname gets the new first name appended: "Nowak"
                // gives "Nowak Jan".
                contractor.Name.Value = $"{nameValue} {newFirstNameValue}";
            }
            else if (!String.IsNullOrEmpty(oldFirstNameValue) && nameValue.EndsWith(oldFirstNameValue))
            {
                // Replaces the old first-name suffix: "Nowak Jan" with old "Jan" and new "Piotr"
                // gives "Nowak Piotr".
                contractor.Name.Value = $"{nameValue.Remove(nameValue.Length - oldFirstNameValue.Length)}{newFirstNameValue}";
            }
            // Compares with the Name value read at the start of this handler.
            if (nameValue != contractor.Name.Value)
            {
                AddShortcutModification(contractor.Name.Value, contractor);
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecutePeselRegonValueChanged(ExecuteOperationArgs operationArgs,
            ExecuteEventOperationParams eventParams, string prefix, Contractor contractor)
        {
            var newValue = eventParams.NewValue?.ToString();
            if (!String.IsNullOrEmpty(newValue))
            {
                // Overwrites the NIP only when it is empty or was filled from the previous
                // PESEL/REGON. With NIP "P:123", old "123" and new "456", the NIP becomes "P:456".
                // Any other NIP is kept.
                if (String.IsNullOrEmpty(contractor.Nip.Value) || (contractor.Nip.Value.Equals(prefix + eventParams.OldValue?.ToString())))
                {
                    contractor.Nip.Value = prefix + newValue;
                }
            }
            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private OperationResult ExecuteCountryValueChanged(ExecuteOperationArgs operationArgs,
            ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            var newValue = eventParams.NewValue?.ToString();
            if (!String.IsNullOrEmpty(newValue))
            {
                // Vies is cleared for a country the dictionary does not mark as EU.
                // IsContractorFromUE reads the country from the Contractor, not from newValue.
                if (!IsContractorFromUE(contractor))
                {
                    contractor.Vies.Value = false;
                }

                // Only "PL", matched case-sensitively, keeps the active VAT payer flag.
                if (newValue != "PL")
                {
                    contractor.VatPayerActive.Value = false;
                }

                // Reformats the NIP with the Vies value as it stands after the reset above.
                ManageTinCodeInNIP(contractor, newValue, contractor.Vies.Value);
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        // Zazwyczaj kraj kontrahenta pojawia się wcześniej niż Vies.
        // Jednak, gdy u kontrahenta pole "Czy odbiorca VAT w UE" = false, zaznaczenie kraju UE powoduje resetowanie NIP.
        // Poniżej: logika jest potrzebna w przypadku ustawienia Vies = true PO ustawieniu kraju UE.
        private OperationResult ExecuteViesValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            // A new value that is not a bool leaves the NIP untouched.
            var newValue = eventParams.NewValue as bool?;
            if (newValue != null)
            {
                var country = contractor.MainAddress.Country.Value;
                ManageTinCodeInNIP(contractor, country, newValue.Value);
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        private void ManageTinCodeInNIP(Contractor contractor, string country, bool vies)
        {
            // All NIP rewriting happens only when the application's module code is "FKF"; any
            // other module leaves both fields unchanged.
            if (applicationInfo.ModuleCode == "FKF")
            {
                var nip = contractor.Nip.Value;
                if (ShouldNipBeFormatted(contractor, nip))
                {
                    // Drops a two-letter prefix and, for VIES, puts the country in front. With
                    // country "DE", vies true and NIP "PL 123-456", the result is "DE 123-456",
                    // which becomes "DE123456". With vies false, "PL123" becomes "123".
                    var nipToFormat = nip.Length >= 2 && char.IsLetter(nip[0]) && char.IsLetter(nip[1]) ? nip.Substring(2) : nip;
                    nip = vies ? country + nipToFormat : nipToFormat;
                    contractor.Nip.Value = StandardizeNIP(nip);
                    contractor.NipUE.Value = contractor.Nip.Value;
                }

                // Uses the local nip, which is the unstandardized string. A NIP that is empty,
                // only letters such as "DE", or the Absence value "BRAK" becomes the country for
                // an EU VIES contractor and null otherwise.
                if (String.IsNullOrEmpty(contractor.Nip.Value) || nip.All(char.IsLetter))
                {
                    contractor.Nip.Value = vies && IsContractorFromUE(contractor) ? country : null;
                }
            }
        }

        private string StandardizeNIP(string nip)
        {
            // Only hyphens and spaces are removed: "PL 123-45" becomes "PL12345".
            nip = nip.Replace("-", "");
            nip = nip.Replace(" ", "");
            return nip;
        }
        
        private bool ShouldNipBeFormatted(Contractor contractor, string nip)
        {
            // True for any non-empty NIP other than the Absence value in any letter case.
            return !String.IsNullOrEmpty(nip) && String.Compare(nip, Absence, ignoreCase: true) != 0;
        }
        
        private bool IsContractorFromUE(Contractor contractor)
        {
            // An empty country counts as non-EU without any dictionary read. The shortcut match
            // below is case-sensitive.
            var country = contractor.MainAddress.Country.Value;
            if (!string.IsNullOrEmpty(country))
            {
                // Looks the country up by shortcut in the "Kraje" dictionary, read with its
                // extended attributes, and reads the "kraj.czyUE" attribute. An unknown country or a missing
                // attribute counts as non-EU.
                return (bool?)dictionaryElementsRepository.GetElements("Kraje", readExtendedAttributes: true)
                    ?.FirstOrDefault(x => x.Shortcut.Equals(country))
                    ?.ExtendedAttributes
                    ?.FirstOrDefault(x => x.Name == "kraj.czyUE")?.Value ?? false;
            }

            return false;
        }

        private OperationResult ExecuteNipValueChanged(ExecuteOperationArgs operationArgs,
            ExecuteEventOperationParams eventParams, Contractor contractor)
        {
            // Only checks that the new value is non-null, then copies the contractor's current
            // NIP, when it is non-empty, into NipUE.
            var newValue = eventParams.NewValue;
            if (newValue != null)
            {
                if (!String.IsNullOrEmpty(contractor.Nip.Value))
                {
                    contractor.NipUE.Value = contractor.Nip.Value;
                }
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }
        #endregion

    }
}
