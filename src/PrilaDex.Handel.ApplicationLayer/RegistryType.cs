// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.ApplicationLayer
{
    /// <summary>The registry type of a cash registry (RegistryType) compared with the stored number, as the
    /// document services' permission checks read it: 0 a cash register.</summary>
    public static class RegistryType
    {
        public const int CashRegistry = 0;
    }
}
