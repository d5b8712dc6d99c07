/*
 * Holds the constant texts of the Contact Manager's confirmation and failure messages, mostly in
 * singular and plural pairs.
 */
namespace Contacts.Interfaces.Consts
{
    /// <summary>
    /// Texts of the Contact Manager's messages.
    /// </summary>
    public static class Resourses
    {
        /// <summary>
        /// The singular and plural variants are separate constants, so a caller can choose one by
        /// the selection's count.
        /// </summary>
        public const string DeleteContactQuestion = "Czy na pewno chcesz usunąć zaznaczony kontakt?";
        public const string DeleteContactsQuestion = "Czy na pewno chcesz usunąć zaznaczone kontakty?";
        /// <summary>
        /// A const value is copied into the calling assemblies at compile time, so changing a text
        /// requires rebuilding them.
        /// </summary>
        public const string DeleteContactFailMessage = "Nie można usunąć kontaktu. Kontakt jest powiązany z innymi danymi.";
        public const string DeleteContactsFailMessage = "Nie można usunąć części kontaktów. Kontakty są powiązane z innymi danymi.";
        public const string DeleteOfferQuestion = "Czy na pewno chcesz usunąć zaznaczoną ofertę?";
        public const string DeleteOffersQuestion = "Czy na pewno chcesz usunąć zaznaczone oferty?";
        public const string MakeContactAnonymousMessage = "Czy na pewno chcesz zanonimizować kontakt? Jego dane osobowe zostaną usunięte.";
    }
}
