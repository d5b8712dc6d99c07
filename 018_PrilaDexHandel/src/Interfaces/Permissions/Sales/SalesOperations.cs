/*
 * Holds permission identifiers for sales operations as string constants. Each value is a
 * single-quoted key-value text that gives one code for each of two program variants.
 */
namespace PrilaDex.Handel.Interfaces.Permissions.Sales
{
    public static class SalesOperations
    {
        /// <summary>
        /// In every constant here the second code is the first code with an HMF prefix, so a new
        /// entry should keep both codes in step.
        /// </summary>
        public const string ViewCardIndex = "{'Symfonia':'2300','SymfoniaERP':'HMF2300'}";
        public const string ViewDocument = "{'Symfonia':'2130','SymfoniaERP':'HMF2130'}";
        public const string EditDocument = "{'Symfonia':'2050','SymfoniaERP':'HMF2050'}";
        public const string IssueDocument = "{'Symfonia':'2240','SymfoniaERP':'HMF2240'}";
        public const string RemoveDocument = "{'Symfonia':'2170','SymfoniaERP':'HMF2170'}";
        public const string ExportSaleDocuments = "{'Symfonia':'2060','SymfoniaERP':'HMF2060'}";
    }
}
