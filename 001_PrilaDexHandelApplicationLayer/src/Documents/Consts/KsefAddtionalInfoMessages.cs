/*
 * Supplies the Polish user-facing texts for editing the additional KSeF information of a document.
 * Parameterised methods build messages from a maximum count, from the description of an item that
 * cannot be removed, from a user login, or from a tab name. Static string fields hold fixed
 * validation texts and confirmation prompts. These cover the contractual exchange rate and
 * currency, transport orders and cargo, carrier tax identifiers, payment terms and discount. The
 * class keeps no state apart from these strings and is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class KsefAddtionalInfoMessages
    {
        /// <summary>
        /// The limit messages below all follow the same pattern, appending the given count to a
        /// fixed sentence. For example, MaxCharges(5) gives "Maksymalna ilość obciążeń to 5", and
        /// MaxPayments, MaxBatches and the rest differ only in the noun.
        /// </summary>
        public static string MaxCharges(int maxCount)
        {
            return $"Maksymalna ilość obciążeń to {maxCount}";
        }

        public static string MaxDeductions(int maxCount)
        {
            return $"Maksymalna ilość odliczeń to {maxCount}";
        }

        public static string MaxPayments(int maxCount)
        {
            return $"Maksymalna ilość płatności to {maxCount}";
        }

        public static string MaxBatches(int maxCount)
        {
            return $"Maksymalna ilość numerów partii towarów to {maxCount}";
        }

        public static string MaxBankAccounts(int maxCount)
        {
            return $"Maksymalna ilość rachunków bankowych to {maxCount}";
        }

        public static string MaxFactorBankAccounts(int maxCount)
        {
            return $"Maksymalna ilość rachunków bankowych faktora to {maxCount}";
        }

        /// <summary>
        /// The description is built by concatenation inside escaped double quotes, so a null
        /// description becomes an empty pair of quotes rather than an exception.
        /// </summary>
        public static string CannotRemovePaymentDueDate(string paymentDueDateDescription) 
        {
            return "Nie można usunąć terminu płatności \"" + paymentDueDateDescription + "\"";
        }

        /// <summary>
        /// The account number and the bank name are joined without quotes; a null value for either
        /// becomes an empty segment in the sentence.
        /// </summary>
        public static string CannotRemoveBankAccount(string accountNumber, string bankName)
        {
            return "Nie można usunąć rachunku bankowego " + accountNumber + " prowadzonego w " + bankName;
        }
                
        public static string MaxContracts(int maxCount)
        {
            return $"Maksymalna ilość umów to {maxCount}";
        }
        
        public static string MaxOrders(int maxCount)
        {
            return $"Maksymalna ilość zamówień to {maxCount}";
        }
        
        /// <summary>
        /// The login is wrapped in single quotes so that an empty or spaced login can still be seen
        /// in the message.
        /// </summary>
        public static string NoPermissionForEditingKsefAdditionalInfo(string login)
        {
            return $"Użytkownik '{login}' nie ma prawa do wprowadzania dodatkowych informacji do dokumentu KSeF.";
        }
        
        public static string MaxTransportOrders(int maxCount)
        {
            return $"Maksymalna ilość środków transportu to {maxCount}";
        }

        /// <summary>
        /// The tab name is put in square brackets as a prefix, like the fixed "[Przewoźnik]" and
        /// "[Zlecenie i ładunek]" texts below. AddressRequired("Przewoźnik") gives "[Przewoźnik] -
        /// Pole adres jest wymagane.".
        /// </summary>
        public static string AddressRequired(string tabName)
        {
            return $"[{tabName}] - Pole adres jest wymagane.";
        }

        public static string CountryRequired(string tabName)
        {
            return $"[{tabName}] - Pole kraj jest wymagane.";
        }

        public static string CarrierTaxIdentifierTypeRequired(string tabName)
        {
            return $"[{tabName}] - Wymagane jest wybranie 'Typ identyfikatora' podatkowego.";
        }

        /// <summary>
        /// From here on the texts are static fields rather than constants, so they are read at run
        /// time and can be assigned by any code that references the class.
        /// </summary>
        public static string NoItemsSelectedForDeletion = "Nie zaznaczono elementów do usunięcia";
        public static string ConfirmDeleteSelectedItems = "Czy chcesz usunąć zaznaczone pozycje z listy?";

        /*
         * Kurs umowny i waluta umowna
         */
        public static string ContractualExchangeRateRequired = "Kurs umowny jest wymagany, gdy podano walutę umowną.";
        public static string ContractualCurrencyRequired = "Waluta umowna jest wymagana, gdy podano kurs umowny.";
        /// <summary>
        /// This is separate from the two "required" texts above: a rate may be present but still be
        /// rejected when its value is zero.
        /// </summary>
        public static string ContractualExchangeRateCannotBeZero = "Wartość kursu umownego nie może być zerowa.";

        /// <summary>
        /// This is the singular form, used when one order from a source document cannot be removed;
        /// the next field is the plural form for several orders.
        /// </summary>
        public static string CannotRemoveOrderFromDocument = "Nie można usunąć zamówienia pochodzącego z dokumentu.";
        public static string CannotRemoveMultipleOrdersFromDocument = "Nie można usunąć zamówień pochodzących z dokumentu.";
        /// <summary>
        /// The $ prefix has no placeholders here, so these texts are plain strings; the tab name in
        /// brackets is written into each one.
        /// </summary>
        public static string OtherTransportDescriptionRequired = $"[Zlecenie i ładunek] - Pole 'Opis innego transportu' jest wymagane.";
        public static string OtherCargoDescriptionRequired = $"[Zlecenie i ładunek] - Pole 'Opis innego ładunku' jest wymagane.";
        public static string StartDateRequired = $"[Rozpoczęcie i zakończenie] - Brak daty rozpoczęcia transportu.";
        public static string StartTimeRequired = $"[Rozpoczęcie i zakończenie] - Brak godziny rozpoczęcia transportu.";
        public static string EndDateRequired = $"[Rozpoczęcie i zakończenie] - Brak daty zakończenia transportu.";
        public static string EndTimeRequired = $"[Rozpoczęcie i zakończenie] - Brak godziny zakończenia transportu.";
        public static string CarrierNipRequired = $"[Przewoźnik] - Pole NIP jest wymagane.";
        public static string CarrierCountryCodeRequired = $"[Przewoźnik] - Pole 'Kod kraju' jest wymagane";
        public static string CarrierVatEuRequired = $"[Przewoźnik] - Pole 'Numer VAT-UE'jest wymagane.";
        public static string CarrierOtherTaxIdentifierRequired = $"[Przewoźnik] - Pole 'Identyfikator podatkowy inny' jest wymagane.";
        /// <summary>
        /// This is shown when the 'VAT-UE' identifier type is combined with a country outside the
        /// European Union.
        /// </summary>
        public static string VatUeCountryCodeNotFromUe = "Typ identyfikatora 'VAT-UE' nie może być wybrany dla kraju spoza Unii Europejskiej";
        public static string OtherPaymentDescriptionIsEmpty = "Opis płatności jest wymagany.";
        /// <summary>
        /// The two discount texts are paired: each one asks for the discount value that is missing
        /// when the other is filled in.
        /// </summary>
        public static string DiscountTermsIsEmpty = "Warunki skonta są wymagane, jeśli podano wysokość skonta.";
        public static string DiscountAmountIsZero = "Wysokość skonta jest wymagana, jeśli podano warunki skonta.";
        public static string ConfirmDeleteSelectedTransportOrder = $"Czy chcesz usunąć zlecenie z bieżącej pozycji?";
        public static string DataValidationResultsTitle = "Kontrola poprawności danych";

        /// <summary>
        /// The \n splits the prompt into two lines: a notice that the data was changed, then the
        /// question whether to save.
        /// </summary>
        public static string DiscardChangesConfirmation = $"Dane zostały zmodyfikowane.\nCzy zapisać zmiany?";

        public static string TransportTypeRequired = $"[Zlecenie i ładunek] - Pole 'Rodzaj Transportu'jest wymagane.";
        public static string CargoDescriptionRequired = $"[Zlecenie i ładunek] - Pole 'Opis ładunku'jest wymagane.";
        /// <summary>
        /// The quantity, time unit and starting event belong to a relative due date.
        /// PaymentDueDateIsEmpty asks for a fixed date only when the quantity and the unit are both
        /// absent.
        /// </summary>
        public static string PaymentDueDateAmountIsEmpty = "Pole 'Ilość' w terminie płatności jest wymagane.";
        public static string PaymentDueDateUnitIsEmpty = $"Pole 'Jednostka czasu' w terminie płatności jest wymagane.";
        public static string PaymentDueDateDescriptionIsEmpty = "Pole 'Zdarzenie początkowe' w terminie płatności jest wymagane.";
        public static string PaymentDueDateIsEmpty = "Pole 'Termin płatności' jest wymagane, jeśli nie podano ilości i jednostki czasu.";
        
        /// <summary>
        /// The V2 texts are shorter variants that name the field without the conditional clause of
        /// the texts above.
        /// </summary>
        public static string PaymentDueDateDescriptionIsEmptyV2 = "Pole 'Opis terminu płatności' jest wymagane.";
        public static string PaymentDueDateIsEmptyV2 = "Pole 'Termin płatności' jest wymagane.";
        public static string AutoAddedItemsCannotBeRemovedMessage = "Pozycje dodane automatycznie nie mogą zostać usunięte.";
        public static string DataIsEditedByAnotherUser =
            "Dane są edytowane przez innego użytkownika.";

        /// <summary>
        /// This is reported when a KSeF additional-information record has no identifier.
        /// </summary>
        public static string MissingKsefAdditionalInfoIdMessage =
            "Brak identyfikatora rekordu informacji dodatkowych KSeF.";
    }
}
