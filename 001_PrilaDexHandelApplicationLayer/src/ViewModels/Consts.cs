/*
 * Holds Polish user-facing texts for attachment handling: an error for a file not yet in the
 * database, delete confirmations for one or several attachments, and dialog titles.
 */
namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public static class Consts
    {
        public const string NoFileInDbError = "Wybrany plik nie znajduje się jeszcze w bazie danych";
        public const string DeleteAttachmentQuestion = "Czy usunąć ten załącznik?";
        public const string DeleteAttachmentsQuestion = "Czy usunąć te załączniki?";
        public const string RemoveFileQuestionTitle = "Usuwanie załącznika z dokumentu handlowego";
        public const string CannotAddAttachmentErrorTitle = "Nie można dodać załącznika";
    }
}
