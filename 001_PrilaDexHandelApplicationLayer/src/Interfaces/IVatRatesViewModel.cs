/*
 * View model contract for VAT rates: it lists all rates and the active ones, holds the calculation
 * method as an Int16 and offers a VAT summary recalculation command; the gross flag and the
 * currency rate can only be set.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IVatRatesViewModel
    {
        Int16 CalculateVatMethod { get; set; }

        IEnumerable<VatRate> VatRatesSource { get; }

        IEnumerable<VatRate> VatRatesSourceActive { get; }

        ICommand RecalculateVatSummaryCommand { get; }

        Boolean IsGross { set; }

        Decimal? CurrencyRate { set; }
    }
}
