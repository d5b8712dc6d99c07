/*
 * Holds the fixed strings of the contact persons module: its module key, the Polish header, form
 * and card index captions, table and data names, the card index file name, and the user messages
 * for anonymization and for a missing contact.
 */
namespace PrilaDex.Common.Business.Interfaces.Common.Consts
{
    public static class ContactPersonsModuleConsts
    {
        public const string ModuleKey = "ContactManager_Contacts2025";

        public const string HeaderName = "Kontakty";

        public const string FormName = "Kontakt";

        public const string CardIndexName = "Kontakty";

        public const string TableName = "ContactPersons";

        /// <summary>
        /// Same value as DataName.ContactPerson in the shared data name constants.
        /// </summary>
        public const string DataName = "ContactPerson";

        public const string CardIndexFileName = "ContactPersonsCardIndex";

        public const string AnonymizationMessage = "Dane kontaktu zostaną nadpisane lub usunięte z systemu. Operacja ta jest nieodwracalna. Odzyskanie danych będzie możliwe tylko z kopii bezpieczeństwa. Notatka, tagi, załączniki oraz powiązania pozostaną w systemie.";

        public const string ContactDoesNotExist = "Wybrany kontakt nie istnieje.";
    }
}
