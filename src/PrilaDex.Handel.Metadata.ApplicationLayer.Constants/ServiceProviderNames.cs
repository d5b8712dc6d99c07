namespace PrilaDex.Handel.Metadata.ApplicationLayer.Constants
{
    /// <summary>
    /// Names of the operations that the trade data-operation services offer.
    /// </summary>
    public static class ServiceProviderNames
    {
        public const string PrintDocumentOperationName = "PrintDocument";
        public const string PrintDocumentSubMenuClassicOperationName = "PrintDocumentSubMenuClassic";
    }
}
