/*
 * Holds operation keys for offer documents: creating a foreign order from all or selected
 * positions, showing contact person details and clearing the contact. The class is internal, so
 * only its own assembly can reference it.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    internal static class OfferDocumentOperations
    {
        public const string CreateForeignOrderDocument = nameof(CreateForeignOrderDocument);
        public const string CreateForeignOrderDocumentForAllPos = nameof(CreateForeignOrderDocumentForAllPos);
        public const string CreateForeignOrderDocumentForSelectedPos = nameof(CreateForeignOrderDocumentForSelectedPos);
        public const string ShowContactPersonDetails = nameof(ShowContactPersonDetails);
        public const string ClearContactId = nameof(ClearContactId);

    }
}
