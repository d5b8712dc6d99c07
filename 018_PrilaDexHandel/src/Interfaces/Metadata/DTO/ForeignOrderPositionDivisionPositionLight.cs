/*
 * Holds the same position data as plain auto-properties, a lighter row form than the wrapper-based
 * class.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ForeignOrderPositionDivisionPositionLight: PrilaDex.Common.Metadata.API.Services.LightDataRow
    {
        public int? OrdinalNumber { get; set; }

        public int NodeId { get; set; }

        public string Shortcut { get; set; }

        public int VatRateId { get; set; }
        public string Description { get; set; }
        
        public decimal PositionValueNet { get; set; }
        public decimal PositionValueGross { get; set; }
        public decimal AdvanceInvoicesValueSumGross { get; set; }
        public decimal AdvanceInvoicesSettledValueSumGross { get; set; }
         
        /// <summary>
        /// Nested advance invoice rows use their light type, mirroring the wrapper collection.
        /// </summary>
        public List<AdvanceInvoiceDivisionPositionLight> AdvanceInvoiceDivisionPositions { get; set; }

        /// <summary>
        /// Lists the nine scalar property names; the AdvanceInvoiceDivisionPositions list is not
        /// included.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            nameof(OrdinalNumber),nameof(NodeId),
            nameof(Shortcut),
            nameof(VatRateId),
            nameof(Description),
            nameof(PositionValueNet),
            nameof(PositionValueGross),
            nameof(AdvanceInvoicesValueSumGross),
            nameof(AdvanceInvoicesSettledValueSumGross),
        };

        /// <summary>
        /// The new modifier hides the base class's static Props, so code reaching it through this
        /// type gets LocalProps instead.
        /// </summary>
        public new static string[] Props => LocalProps;
    }
}
