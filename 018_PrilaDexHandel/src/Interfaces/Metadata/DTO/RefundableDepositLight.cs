/*
 * Flat plain-property form of RefundableDeposit, with one auto-property for each wrapped value,
 * using the same names and types.
 */
using PrilaDex.Common.Metadata.API.Services;


namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
public class RefundableDepositLight : LightDataRow
    {
        public int Id { set; get; }
        public int DKId { set; get; }
        public string PackageName { set; get; }
        public int PackageId { set; get; }
        public string RefundableDepositName { set; get; }
        public decimal Quantity { set; get; }
        public decimal Price { set; get; }
        public decimal Value { set; get; }

        /// <summary>
        /// Props returns these eight names, in the order the properties are declared, and each
        /// string matches its property name exactly.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            "Id",
            "DKId",
            "PackageName",
            "PackageId",
            "RefundableDepositName",
            "Quantity",
            "Price",
            "Value"
        };

        public static string[] Props { get { return LocalProps; } }
    }
}
