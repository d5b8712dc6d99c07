/*
 * Holds user-facing message texts for offer document kinds: three fixed messages as constants for
 * rejected deletes and updates, and one method that puts a kind name into a message.
 */
using PrilaDex.Common;

namespace PrilaDex.Handel.Dal.Consts
{
    public class OfferDocumentKindsMessages
    {
        public const string CannotDeletePredefinedKind = "Nie można usunąć predefiniowanego rodzaju dokumentu.";
        public const string CannotUpdateNonExistingKind = "Nie można zaktualizować nieistniejącego rodzaju dokumentu.";
        public const string CannotDeleteKindInUse = "Rodzaj dokumentu jest aktualnie używany i nie można go usunąć.";

        /// <summary>
        /// The name is inserted unchanged between single quotes, so a null or empty name gives
        /// empty quotes.
        /// </summary>
        public static string KindAlreadyExists(string name)
        {
            return $"Rodzaj ofert '{name}' już istnieje!";
        }
    }
}
