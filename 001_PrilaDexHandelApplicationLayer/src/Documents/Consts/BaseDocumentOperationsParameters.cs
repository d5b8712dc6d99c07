/*
 * Names the keys under which operation arguments are passed: payment and inventory modes, an error
 * code, set and dimension update flags, and RepX report settings. Each key equals its constant
 * name through nameof.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class BaseDocumentOperationsParameters
    {
        public const string PaymentMode = nameof(PaymentMode);
        public const string InventoryMode = nameof(InventoryMode);
        public const string ErrorCode = nameof(ErrorCode);
        public const string ProductSetIdValueChangedKey = nameof(ProductSetIdValueChangedKey);
        public const string ValidateAndFixDimensionsAfterUpdate = nameof(ValidateAndFixDimensionsAfterUpdate);
        /// <summary>
        /// Together, the RepX keys describe one report run: name, parameters, printed texts, file
        /// format and path, and whether it runs asynchronously.
        /// </summary>
        public const string RepXReportName = nameof(RepXReportName);
        public const string RepXReportParameters = nameof(RepXReportParameters);
        public const string RepXReportTextForPrinting = nameof(RepXReportTextForPrinting);
        public const string RepXReportDisclaimer = nameof(RepXReportDisclaimer);
        public const string RepXReportFooter = nameof(RepXReportFooter);
        public const string RepXReportFileFormat = nameof(RepXReportFileFormat);
        public const string RepXReportFilePath = nameof(RepXReportFilePath);
        public const string RepXExecuteAsync = nameof(RepXExecuteAsync);
    }
}
