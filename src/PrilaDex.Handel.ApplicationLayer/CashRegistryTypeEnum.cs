// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.ApplicationLayer
{
    /// <summary>The registry types of a cash registry or payment form (RegistryType), compared with the stored
    /// number: 0 a cash register, 1 a bank account, as the document services' permission checks read them.</summary>
    public static class CashRegistryTypeEnum
    {
        public const int Cash = 0;
        public const int Bank = 1;
    }
}
