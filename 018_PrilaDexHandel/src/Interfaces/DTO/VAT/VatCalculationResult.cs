/*
 * Output of a VAT calculation: a result for each position plus document totals for VAT, net and
 * gross values.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.VAT
{
    public class VatCalculationResult
    {
        public List<VatCalculationResultPosition> Positions { get; set; }
        public decimal VatValue { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
    }
}
