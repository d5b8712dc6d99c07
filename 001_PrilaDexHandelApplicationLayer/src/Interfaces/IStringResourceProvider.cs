/*
 * Looks up a string resource by its key through an indexer.
 */
using PrilaDex.Common.Interfaces.Languages;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IStringResourceProvider
    {
        string this[string key] { get; }
    }
}
