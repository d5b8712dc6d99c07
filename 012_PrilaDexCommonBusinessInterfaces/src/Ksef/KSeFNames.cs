/*
 * String keys and captions for the KSeF preview: a configuration key, the Polish window title,
 * parameter names for id, Guid and document numbers, and names for preview types.
 */
namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    public static class KSeFNames
    {
        public const string UriKey = "KSeF:Uri";

        public const string KSeFPreview = "Podgląd Faktury KSeF";

        public const string Id = "Id";

        public const string Guid = "Guid";

        public const string DocumentNumber = "DocumentNumber";

        public const string DocumentNumberKSeF = "DocumentNumberKSeF";

        public const string EmptyDocument = "EmptyDocument";

        public const string PreviewType = "PreviewType";

        public const string KSeFDocument = "KSeFDocument";

        public const string KSeFDocumentPopup = "KSeFDocumentPopup";
        
        public const string SodDocument = "SodDocument";
    }
}
