/*
 * Flat counterpart of GroupCorrection: it holds the same six names as plain int and decimal
 * auto-properties on a LightDataRow, plus a static list of those names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class GroupCorrectionLight : LightDataRow
    {
        public int CorrectionType { get; set; }

        public int ProductId { get; set; }

        public int DocumentId { get; set; }

        public int DiscountKind { get; set; }

        public int VatRateId { get; set; }

        public decimal Discount { get; set; }

        /// <summary>
        /// Each entry names a property declared above, in declaration order.
        /// </summary>
        protected static readonly string[] LocalProps = new string[] 
            {
                "CorrectionType",
                "ProductId",
                "DocumentId",
                "DiscountKind",
                "VatRateId",
                "Discount",
            };

        public static string[] Props
        {
            // Returns the same array object on every call, not a copy.
            get { return LocalProps; }
        }
    }

}
