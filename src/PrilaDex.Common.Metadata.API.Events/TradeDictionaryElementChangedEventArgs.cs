namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>A change of elements of the trade dictionary named by its shortcut.</summary>
    public class TradeDictionaryElementChangedEventArgs : DataChangedEventArgs
    {
        public string DictionaryShortcut { get; set; }
    }
}
