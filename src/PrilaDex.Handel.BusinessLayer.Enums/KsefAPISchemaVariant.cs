// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>The KSeF schema variants of a document as IKsefAdditionalSettingsRepository.GetSchemaVariant gives
    /// them (the number of the HM.fnKSeFSchemaVariant function; 3 when it gives none).</summary>
    public static class KsefAPISchemaVariant
    {
        public const int V2 = 2;
    }
}
