/*
 * Gives the e-archive operation names as constants equal to their identifiers;
 * EArchiveOperationService puts the name it is given into its error text.
 */
namespace Symfonia.PL.Common.eArchive.API.Const
{
    /// <summary>The names of the operations of the e-archive service.</summary>
    public static class EArchiveOperationNames
    {
        public const string InvoiceToKsef = nameof(InvoiceToKsef);
        public const string GroupInvoiceToKsef = nameof(GroupInvoiceToKsef);
        /// <summary>
        /// The Async ending is part of the name's text.
        /// </summary>
        public const string GetInvoiceStatusAsync = nameof(GetInvoiceStatusAsync);
        public const string SendAttachmentsToFileHub = nameof(SendAttachmentsToFileHub);
        public const string SodCloudProductSend = nameof(SodCloudProductSend);
        public const string ImportInvoicesFromFiles = nameof(ImportInvoicesFromFiles);
    }
}
