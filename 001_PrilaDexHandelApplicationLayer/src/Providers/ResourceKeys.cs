/*
 * Holds resource key names, here only the language key.
 */
namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    public static class ResourceKeys
    {
        public const string Language = nameof(Language);
    }
}
