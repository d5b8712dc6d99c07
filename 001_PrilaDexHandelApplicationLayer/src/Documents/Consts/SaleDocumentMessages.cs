/*
 * Holds Polish messages for sale documents: register mismatches, a missing register date,
 * confirmations about the advance invoice currency rate and fiscalization, a package recalculation
 * progress text and a company data hint. Two methods insert a user name or a document number into
 * a template.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class SaleDocumentMessages
    {
        public const string IncompatibleDocumentRegisters = "Rejestr dokumentu nie jest zgodny z rejestrem zdefiniowanym w typie tego dokumentu.";
        public const string MissingInRegisterDate = "Nieokreślona data wejścia do rejestru.";
        /// <summary>
        /// Both confirmation texts end with a question set off by a blank line, made of two \n
        /// characters.
        /// </summary>
        public const string CurrencyRateInAdvanceInvoiceCorrection = "W korekcie zaliczki walutowej z zamówienia należy stosować kurs waluty obcej z dokumentu korygowanego.\n\nCzy kontynuować ?";
        public const string AdvanceInvoiceFiscalizationConfirmation = "Zafiskalizowanie dokumentu zaliczki uniemożliwi podział pozycji zamówienia powiązanego z tym dokumentem.\n\nCzy mimo to fiskalizować ?";
        public const string RecalculatingPackages = "Trwa przeliczanie opakowań ...";
        public const string NipExNotSet = "Dokument wystawiono w procedurze SME. Zweryfikuj NIP EX w oknie Ustawienia->Dane Firmy.";

        public static string UserHasNoPermissionToEditFiscalizedDocument(string userName)
        {
            return $"Użytkownik '{userName}' nie ma prawa do edycji zafiskalizowanego dokumentu sprzedaży.";
        }

        /// <summary>
        /// docNumber is placed inside quotes, so a null value leaves empty quotes in the message.
        /// </summary>
        public static string AdvanceInvoiceMissingTaxCategory(string docNumber)
        {
            return $"W dokumencie '{docNumber}' znajdują się pozycje ze stawką VAT NP/0% bez kategorii podatkowej. Aby nadać kategorię, wykonaj operację grupową w kartotece Zamówienia Obce: Zmiana kategorii podatkowej dla stawki VAT NP/0% lub edytuj zamówienie i wskaż kategorie podatkowe w pozycjach.";
        }
    }
}
