namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API.Services;

    /// <inheritdoc cref="SaleBaseDocumentLight"/>
    public class SaleDocumentLight : SaleBaseDocumentLight
    {
        /// <summary>
        /// Names of the business fields declared in this class. Props passes this list first,
        /// followed by the base class list, to LightDataRow.MergeProps on every read. Each entry is
        /// a plain string, so renaming or adding a property here also means updating this list; the
        /// compiler will not flag a mismatch. DocumentPositions and RefundableDeposits are
        /// collection properties and do not appear in the list; every listed entry is a scalar or
        /// nullable field. The array is protected so that derived classes can merge it into their
        /// own lists the same way.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            "FiscalizationState", "SaleRegister", "ContractorLimitFlag", "ContractorLimitValue", "ContractorLimitCurrency", "CanContractorNegotiatePrices", "ReceiptNumber", "UniqueCashBoxNumber", "IsCurrencyRateCorrected", "CurrencyRateCorrected", "RelatedForeignOrderDocumentId", "RelatedForeignOrderVersionId",
            "AdvanceInvoiceAmount", "CompatibleCurrencies", "RelatedForeignOrderCurrency", "CompatibleVAT", "IsSettlementAdvances", "SettlementAdvancesNet", "SettlementAdvancesVat", "SettlementAdvancesGross", "RelatedToForeignOrder", "RelatedForeignOrderBaseType", "HasPayments",
            "OssShippingCountryId", "OssDeliveryCountryId", "IsOssProcedure", "ForeignOrderWithAdvanceInvoiceExists", "HasRelationParToFvs",
        };

        /// <summary>
        /// Статус фискалізації документа
        /// </summary>
        public short FiscalizationState { get; set; }

        /// <summary>
        /// Касовий апарат
        /// </summary>
        public int SaleRegister { get; set; }

        /// <summary>
        /// Pozycje dokumentu.
        /// </summary>
        public System.Collections.Generic.List<SalePositionLight> DocumentPositions { get; set; }

        /// <summary>
        /// Lista kaucji zwrotnych
        /// </summary>
        public System.Collections.Generic.List<RefundableDepositLight> RefundableDeposits { get; set; }

        /// <summary>
        /// Definiuje czy Ustawiony jest limit odbioru dla kontrachenta.
        /// </summary>
        public bool ContractorLimitFlag { get; set; }

        /// <summary>
        /// Ustawiony limit odbioru dla kontrachenta.
        /// </summary>
        public decimal ContractorLimitValue { get; set; }

        /// <summary>
        /// Waluta ustawionego limitu odbioru
        /// </summary>
        public string ContractorLimitCurrency { get; set; }

        /// <summary>
        /// Kontrahent może negocjować ceny
        /// </summary>
        public bool CanContractorNegotiatePrices { get; set; }

        /// <summary>
        /// zwraca numer paragonu z RMK
        /// </summary>
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// Unikalny numer kasy w formacie: xxxxxxxx-xxxx-xxxx-xxxxxxxxx (taki sam jak w CLX)
        /// </summary>
        public string UniqueCashBoxNumber { get; set; }

        /// <summary>
        /// Kurs waluty podmieniony lub nie
        /// </summary>
        public bool IsCurrencyRateCorrected { get; set; }

        /// <summary>
        /// Podmieniony kurs waluty
        /// </summary>
        public decimal CurrencyRateCorrected { get; set; }

        /// <summary>
        /// Id zamówienia zagranicznego powiązanego z tym dokumentem sprzedaży
        /// </summary>
        public int RelatedForeignOrderDocumentId { get; set; }

        /// <summary>
        /// Id wersji zamówienia zagranicznego powiązanego z tym dokumentem sprzedaży
        /// </summary>
        public int RelatedForeignOrderVersionId { get; set; }

        /// <summary>
        /// Pozostaje do wykorzystania kwota na fakturze zaliczkowej
        /// </summary>
        public decimal AdvanceInvoiceAmount { get; set; }

        /// <summary>
        /// Waluta dokumentu sprzedaży jest zgodna z walutą zamówienia (w obecnej wersji dokument i zamówienie będą tą samą walutą)
        /// </summary>
        public bool CompatibleCurrencies { get; set; }

        /// <summary>
        /// Waluta zamówienia
        /// </summary>
        public string RelatedForeignOrderCurrency { get; set; }

        /// <summary>
        /// Wszystkie pozycje mają zgodną stawkę VAT
        /// </summary>
        public bool CompatibleVAT { get; set; }

        /// <summary>
        /// Czy rozliczenie zaliczek
        /// </summary>
        public bool IsSettlementAdvances { get; set; }

        /// <summary>
        /// Netto pozycji z rozliczenia
        /// </summary>
        public decimal SettlementAdvancesNet { get; set; }

        /// <summary>
        /// Vat pozycji z rozliczenia
        /// </summary>
        public decimal SettlementAdvancesVat { get; set; }

        /// <summary>
        /// Wartość brutto pozycji z rozliczenia
        /// </summary>
        public decimal SettlementAdvancesGross { get; set; }

        /// <summary>
        /// Dokument powiązany z zamówieniem zagranicznym
        /// </summary>
        public bool RelatedToForeignOrder { get; set; }

        /// <summary>
        /// Bazowy typ dokumentu powiązanego z wartością <see cref="RelatedForeignOrderDocumentId"/>
        /// </summary>
        public short RelatedForeignOrderBaseType { get; set; }

        /// <summary>Ustawia lub zwraca informację o tym czy dokument zawiera płatności</summary>
        public bool HasPayments { get; set; }

        /// <summary>
        /// Identyfikator Id kraju wysyłki, gdy OSS jest aktywne.
        /// </summary>
        public System.Nullable<int> OssShippingCountryId { get; set; }

        /// <summary>
        /// Identyfikator kraju dostawy, gdy OSS jest aktywne.
        /// </summary>
        public System.Nullable<int> OssDeliveryCountryId { get; set; }

        /// <summary>
        /// Mechanizm OSS działa na dokumencie.
        /// </summary>
        public bool IsOssProcedure { get; set; }

        /// <summary>Czy zamowienie zagraniczne posiada faktury zaliczkowe</summary>
        public bool ForeignOrderWithAdvanceInvoiceExists { get; set; }

        /// <summary>Czy istnieje relacja na FVS z dokumentu PAR</summary>
        public bool HasRelationParToFvs { get; set; }

        /// <summary>Lista właściwości biznesowych dokumentów.</summary>
        public new static string[] Props => LightDataRow.MergeProps(LocalProps, SaleBaseDocumentLight.Props);
    }
}
