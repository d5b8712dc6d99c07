/*
 * Extends the base document contract with delivery and payment data and adds sale-side fields:
 * department, currency and rate, price type, totals, dates, receiver name, cancellation and VAT
 * options. Re-listing IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO, IExtraData and
 * IContractorData adds nothing, because IDocumentDTO already inherits them; only IDeliveryData and
 * IPaymentDataDTO bring new members.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using System;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public interface ICommonSaleDocumentDTO : IDocumentDTO
                                            , IAttachmentsDTO
                                            , INoticeDTO
                                            , IAdditionalFieldsDTO
                                            , IExtraData
                                            , IContractorData
                                            , IDeliveryData
                                            , IPaymentDataDTO
    {
        string DepartmentCode { get; set; }
        int? DepartmentId { get; set; }
        string Currency { get; set; }
        decimal? CurrencyRate { get; set; }
        int? SellingPriceTypeId { get; set; }
        bool? IsGross { get; set; }
        /// <summary>
        /// The four totals are non-nullable decimals, so an implementation always reports a number.
        /// The nullable dates and ids, by contrast, may be unset.
        /// </summary>
        decimal ValueNet { get; set; }
        decimal ValueVat { get; set; }
        decimal ValueNetInCurrency { get; set; }
        decimal ValueGrossInCurrency { get; set; }
        int? DefaultSellingPriceTypeId { get; set; }
        bool IsDeliveryDataFromContractor { get; set; }
        DateTime? IssueDate { get; set; }
        DateTime? SaleDate { get; set; }
        DateTime? InRegisterDate { get; set; }
        DateTime? Deadline { get; set; }
        string ReceivedBy { get; set; }
        bool IsCanceled { get; set; }
        short CalculateVatMethod { get; set; }
        bool ZeroVatRate { get; set; }
    }
}
