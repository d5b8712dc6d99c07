namespace PrilaDex.Handel.Core.Interfaces.Permissions.Products
{
    /// <summary>
    /// Permission codes for product operations. Each is a two-key string in the same format as
    /// ContractorOperations.
    /// </summary>
    public static class ProductOperations
    {
        /// <summary>
        /// Here the LorvomexERP value is built from a prefix and the same number as the Lorvomex key.
        /// </summary>
        public const string ViewCardIndex = "{'Lorvomex':'2306','LorvomexERP':'HMF2306'}";
        public const string ViewProduct = "{'Lorvomex':'2150','LorvomexERP':'HMF2150'}";
        public const string EditProduct = "{'Lorvomex':'2080','LorvomexERP':'HMF2080'}";
        public const string RemoveProduct = "{'Lorvomex':'2190','LorvomexERP':'HMF2190'}";
        public const string ExportProducts = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
    }
}
