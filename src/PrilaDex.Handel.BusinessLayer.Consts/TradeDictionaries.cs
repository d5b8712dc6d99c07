// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Consts
{
    /// <summary>
    /// The identifiers under which ITradeDictionaryElementsService finds the payment registries and
    /// the payment forms ("PaymentRegistries", "PaymentForms", as 001 IssueDocumentService and
    /// TradeBaseDocumentBusinessService look them up). 001 TradeBaseDocumentBusinessService reaches
    /// them, through a using alias, as CommonDictionaries.
    /// </summary>
    public static class TradeDictionaries
    {
        public const string PaymentRegistryDictionaryGuid = "PaymentRegistries";
        public const string PaymentFormsDictionaryGuid = "PaymentForms";
    }
}
