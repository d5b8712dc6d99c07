/*
 * Gives the document data that a position recalculation reads: contractor and receiver, incidental
 * flags, issue and sale dates, currency and rate, department and the positions. Only
 * SellingPriceTypeId and IsGross can be set.
 */
using System;
using System.Collections.ObjectModel;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IPositionRecalculationContext<T> where T : class, IDocumentPositionViewModel
    {
        bool IsIncidentalContractor { get; }

        bool IsIncidentalDelivery { get; }

        DateTime? IssueDate { get; }

        DateTime? SaleDate { get; }

        decimal? CurrencyRate { get; }

        int? SellingPriceTypeId { get; set; }

        bool? IsGross { get; set; }

        int? ContractorId { get; }

        int? ReceiverId { get; }

        int DepartmentId { get; }

        bool IsCurrencyDocument { get; }

        string Currency { get; }

        ObservableCollection<T> Positions { get; }
    }
}
