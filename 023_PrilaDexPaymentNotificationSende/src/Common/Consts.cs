/*
 * Holds the module name and the Polish window titles and labels used across the sender. Only
 * MODULE_NAME is a compile-time constant; the others are static fields that can be reassigned at
 * run time.
 */
namespace PrilaDex.PaymentNotificationSender.Common
{
    class Consts
    {
        public const string MODULE_NAME = "PaymentNotificationsModule";

        public static string SENDER_TITLE = "Powiadomienia - do wysłania";
        public static string HISTORY_TITLE = "Powiadomienia - historia wysłanych";
        public static string PROFILE_CONFIG_TITLE = "Powiadomienia - konfiguracja";
        public static string TEMPLATE_PREVIEW_TITLE = "Podgląd szablonu profilu @profile@";
        public static string ATTACHMENT_PREFIX = "Wezwanie do zapłaty:";
        public static string DISABLE_NOTIFICATION_DIM = "Blokuj wysyłanie powiadomień o płatnościach";

    }
}
