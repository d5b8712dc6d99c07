// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The register method as the purchase documents compare their int field with it: STV, the
    /// standard one (accrual basis); any other value is the cash basis.
    /// </summary>
    public static class RegisterMethodEnum
    {
        public const int STV = (int)BookRegisterMethodEnum.AccrualBasis;
    }
}
