/*
 * Master view-model contract for sale-type documents whose DTO implements ICommonSaleDocumentDTO.
 * It holds header data such as price type, gross or net mode, dates, payment, currency,
 * department, inventory and totals, and links to contractor and delivery data. Changes to price
 * type, price kind, currency, rate, department and zero VAT are published through events typed by
 * the delegates below, which carry old and new values where relevant.
 */
using System.ComponentModel;
using PrilaDex.Handel.Interfaces.DTO;
using System.Windows.Media;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface ICommonSaleMasterViewModel<T> : IDocumentBaseViewModel<T> where T : class, ICommonSaleDocumentDTO
    {
        int? SellingPriceTypeId { get; set; }
        /// <summary>
        /// Nullable, so the mode can be unset here, while PriceKindChanged reports it as a plain
        /// bool.
        /// </summary>
        bool? IsGross { get; set; }

        /// <summary>
        /// Kod satusu dokumentu definiowany na podstawie flag.
        /// </summary>
        short DocumentStatus { get; }

        /// <summary>
        /// Opis statusu dokumentu definiowany na podstawie flag.
        /// </summary>
        string DocumentStatusDescription { get; }
        /// <summary>
        /// A brush from System.Windows.Media for showing DocumentStatusDescription, which ties this
        /// contract to WPF.
        /// </summary>
        SolidColorBrush DocumentStatusDescriptionColor { get; }

        bool IsCancelled { get; }
        string Description { get; set; }
        string ReceivedBy { get; set; }
        System.DateTime? SaleDate { get; set; }
        System.DateTime? Deadline { get; set; }
        /// <summary>
        /// Jeżeli null to nie wiemy związku dostępnych rejestrów z dokumentem sprzedaży
        /// </summary>
        int? RegisterTypeId { get; }
        int? PaymentRegisterId { get; set; }
        int? PaymentFormId { get; set; }
        string Currency { get; set; }
        decimal? CurrencyRate { get; set; }
        int DepartmentId { get; set; }
        int InventoryId { get; set; }
        decimal GrossValue { get; }
        decimal VatValue { get; }
        decimal NetValue { get; }
        string ReferenceField { get; set; }

        void RecalculateDeadline();

        bool IsRecalculatingHeader { get; }

        bool ZeroVatRate { get; }

        IDocumentContractorAndDeliveryDataViewModel<T> ContractorData { get; }

        bool IsIndividualSelingPriceForProductActive(int ProductId);

        ReservationType DocumentReservationType { get; set; }

        ISellingPriceTypesRepository SellingPriceTypesRepository { get; }

        event SellingPriceTypeChanged SellingPriceTypeChanged;

        event PriceKindChanged PriceKindChanged;

        event CurrencyChanged CurrencyChanged;

        event CurrencyRateChanged CurrencyRateChanged;

        event DepartmentChanged DepartmentChanged;

        event ZeroVatRateChanged ZeroVatRateChanged;
    }

    /// <summary>
    /// Old and new ids are non-nullable ints even though SellingPriceTypeId is int?, so handlers
    /// never receive null here.
    /// </summary>
    public delegate void SellingPriceTypeChanged(int oldSellingPriceTypeId, int newSellingPriceTypeId);
    public delegate void PriceKindChanged(bool isGross);
    public delegate void CurrencyChanged(string oldCurrency, string newCurrency);
    /// <summary>
    /// Both rates are nullable, matching the CurrencyRate property.
    /// </summary>
    public delegate void CurrencyRateChanged(decimal? oldCurrencyRate, decimal? newCurrencyRate);
    public delegate void DepartmentChanged(int oldDepartmentId, int newDepartmentId);
    public delegate void ZeroVatRateChanged(bool isZeroVatRate);

}
