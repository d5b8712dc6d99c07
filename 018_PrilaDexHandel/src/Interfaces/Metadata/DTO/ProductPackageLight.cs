/*
 * Flat row form of ProductPackage with plain properties and the list of their names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductPackageLight : LightDataRow
    {
        /// <summary>
        /// Lists the same seven names as the ProductPackage elements. Props returns this array
        /// instance itself, so a caller that changes it changes it for every user.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            nameof(Id),
            nameof(PackageId),
            nameof(PackageName),
            nameof(RefundableDeposit),
            nameof(RefundableDepositValue),
            nameof(IsIncluded),
            nameof(IsActive)
        };

        public int Id { get; set; }
        public int PackageId { get; set; }
        public string PackageName { get; set; }
        public string RefundableDeposit { get; set; }
        public decimal RefundableDepositValue { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsActive { get; set; }

        public static string[] Props => LocalProps;
    }
}
