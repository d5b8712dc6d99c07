// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum RecalculateVariant
    {
        Discount,
        ChangePriceType,
        MassCalculation,
        PriceType,
        CalculateInRow,
        Edited,
        ChangeTypeAndCurrency,
        ManualRecalculate,
        ChangeQuantity,
        OtherChanges,
        WithoutPriceChange,
        RecalculateSummary,
        PriceTypeChanged,
        DepartmentChange,
        AccordingToIssueDate,
        AccordingToOperationDate,
        AccordingToPriceList,
        ImportedPosition,
        ByReservationType,
        CorrectionDiscount,
        Price,
        QuantityDiscount,
        Normal,
        ChangeCurrency,
        CalculateAfterPriceListChange,
        CalculateAfterPriceCalculation,
        ChangeFromCorrectionPosition,
        Vat,
        OnInit,
        Summation,
        EksploatacyjneObrotyAvansowe,
        Quantity,
        AllPositions,
        PercentDiscount
    }
}
