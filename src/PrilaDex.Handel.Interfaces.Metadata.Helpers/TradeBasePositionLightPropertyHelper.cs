using System.Linq;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    /// <summary>
    /// Field lists with which trade document lines are read and written as TradeBasePositionLight rows.
    /// Each list takes every field of the row, so a calculation sees and writes back the whole line.
    /// </summary>
    public static class TradeBasePositionLightPropertyHelper
    {
        public readonly static string[] GetPricesProperties = TradeBasePositionLight.Props;

        public readonly static string[] CalculationProperties = TradeBasePositionLight.Props;

        // The e-invoice's VAT summary also reads whether a line falls under a VAT procedure (ProcedureVat), a
        // field read here only.
        public readonly static string[] KsefVatNPZeroForVatSummary = TradeBasePositionLight.Props.Concat(new[] { "ProcedureVat" }).ToArray();
    }
}
