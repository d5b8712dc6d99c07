/*
 * Maps error codes returned by the archive service to OnlineBackupError values, then turns those
 * values into user-facing messages. BackupWorkerException in the worker uses both in sequence: it
 * first translates the code, then picks the message, with the service's own message as the
 * fallback.
 */
using PrilaDex.Puchatek.Core;

namespace PrilaDex.BackupOnline.Service
{
    internal static class OnlineBackupErrorCode
    {
        private const string CONNECTION_ERROR = "CONNECTION_ERROR";
        private const string AUTHENTICATION_ERROR = "AUTHENTICATION_ERROR";
        private const string NO_VALID_AGREEMENT = "NO_VALID_AGREEMENT";
        private const string RESOURCE_NOT_FOUND = "RESOURCE_NOT_FOUND";
        private const string PROXY_AUTHENTICATION_REQUIRED = "PROXY_AUTHENTICATION_REQUIRED";
        private const string DATA_CONFLICT = "DATA_CONFLICT";
        private const string CONSTRAINT_VIOLATION = "CONSTRAINT_VIOLATION";
        private const string ILLEGAL_TYPE_OF_APPLICATION = "ILLEGAL_TYPE_OF_APPLICATION";
        private const string INSUFFICIENT_PRIVILEGES = "INSUFFICIENT_PRIVILEGES";
        private const string METHOD_DEPRECATED = "METHOD_DEPRECATED";
        private const string PAYMENT_REQUIRED = "PAYMENT_REQUIRED";
        private const string INVALID_DOCUMENT_OPERATION = "INVALID_DOCUMENT_OPERATION";
        private const string SENDING_TO_EXTERNAL_NOT_ALLOWED = "SENDING_TO_EXTERNAL_NOT_ALLOWED";
        private const string UPLOAD_ERROR = "UPLOAD_ERROR";

        /// <summary>
        /// Only five of the fourteen known codes get a specific value, with PAYMENT_REQUIRED
        /// becoming Package. Every other code, any unknown string and null fall to General.
        /// </summary>
        public static OnlineBackupError TranslateErrorCode(string errorCode)
        {
            switch (errorCode)
            {
                case CONNECTION_ERROR: return OnlineBackupError.Connection;
                case AUTHENTICATION_ERROR: return OnlineBackupError.Authentication;
                case INSUFFICIENT_PRIVILEGES: return OnlineBackupError.InsufficientPrivileges;
                case PAYMENT_REQUIRED: return OnlineBackupError.Package;
                case UPLOAD_ERROR: return OnlineBackupError.Upload;

                default: return OnlineBackupError.General;
            }
        }

        /// <summary>
        /// Size has a message here but never comes from TranslateErrorCode, because the worker
        /// raises it directly. For General and any other unlisted value, the caller's original
        /// message is returned unchanged, so a General error built with an empty message stays
        /// empty.
        /// </summary>
        public static string GetCodeMessage(OnlineBackupError error, string originalErrorMessage)
        {
            switch (error)
            {
                case OnlineBackupError.Authentication: return "Nieprawidłowa nazwa użytkownika lub hasło";
                case OnlineBackupError.Connection: return "Brak połączenia z Symfonia Między Firmami";
                case OnlineBackupError.InsufficientPrivileges: return "Podany użytkownik Symfonia Między Firmami nie posiada uprawnień do zarządzania plikami archiwum";
                case OnlineBackupError.Package: return "Brak wykupionego pakietu archiwum w Symfonia Między Firmami";
                case OnlineBackupError.Upload: return "Błąd podczas wysyłki pliku do Symfonia Między Firmami";
                case OnlineBackupError.Size: return "Plik jest zbyt duży (maks. 2,5GB)";

                default: return originalErrorMessage;
            }
        }
    }
}
