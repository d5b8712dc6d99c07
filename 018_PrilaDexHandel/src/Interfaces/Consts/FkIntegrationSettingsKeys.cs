/*
 * Two integer setting keys as consts, compiled into every caller's code.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    public class FkIntegrationSettingsKeys
    {
        public const int DatabaseType = 38;

        public const int AutoSynchronization = 7;
    }
}
