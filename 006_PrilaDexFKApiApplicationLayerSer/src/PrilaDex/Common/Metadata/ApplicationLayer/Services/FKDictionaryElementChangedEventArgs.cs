/*
 * Change event data that also names the affected serviced dictionary.
 */
using PrilaDex.Common.Metadata.API.Events;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Services
{
    public class FKDictionaryElementChangedEventArgs : DataChangedEventArgs
    {
        public string DictionaryShortcut { get; set; }
    }
}
