/*
 * Provides field-name keys for a new document, each equal to its own constant name via nameof.
 */
namespace PrilaDex.Handel.ApplicationLayer.Services.Consts
{
    public static class NewDocumentFieldNames
    {
        public const string DocumentTypeId = nameof(DocumentTypeId);
        public const string DocumentBaseType = nameof(DocumentBaseType);
        public const string RegistryId = nameof(RegistryId);
    }
}
