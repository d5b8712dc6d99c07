/*
 * Holds application setting keys as string constants, each equal to its own identifier, so callers
 * share one spelling instead of repeating literals.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    public static class AppSettings
    {
        public const string UseMetadataFormCache = "UseMetadataFormCache";
        public const string UseDataMetadataXMLPreview = "UseDataMetadataXMLPreview";
        public const string UseWpfFormCache = "UseWpfFormCache";
        public const string SaveTelemetryData = "SaveTelemetryData";
        public const string AllowConversionFactorUoMBelowOne = "AllowConversionFactorUoMBelowOne";
    }
}
