/*
 * Gives the URI of a WPF resource dictionary.
 */
namespace PrilaDex
{
    public interface IWPFApplicationPlugin
    {
        string ResourceDictionaryUri { get; }
    }
}
