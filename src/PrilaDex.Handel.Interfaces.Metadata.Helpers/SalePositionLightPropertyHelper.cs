using System.Linq;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    /// <summary>
    /// Field lists with which sale document lines are read and written as SalePositionLight rows.
    /// Each list takes every field of the row, so corrections and recalculations see and write back the whole line.
    /// </summary>
    public static class SalePositionLightPropertyHelper
    {
        public readonly static string[] CorrectionProperties = SalePositionLight.Props;

        public readonly static string[] FlagCorrectionProperties = SalePositionLight.Props;

        public readonly static string[] GroupCorrectionProperties = SalePositionLight.Props;

        public readonly static string[] GetPricesPropertiesExtended = SalePositionLight.Props;

        public readonly static string[] UpdatePositionsChangesProperties = SalePositionLight.Props;

        // The e-invoice's VAT summary also reads whether a line falls under a VAT procedure (ProcedureVat), a
        // field read here only.
        public readonly static string[] KsefVatNPZeroForVatSummary = SalePositionLight.Props.Concat(new[] { "ProcedureVat" }).ToArray();
    }
}
