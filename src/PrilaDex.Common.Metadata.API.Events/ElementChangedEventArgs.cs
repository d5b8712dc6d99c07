namespace PrilaDex.Common.Metadata.API.Events
{
    /// <summary>A change of elements of the dictionary named by its id.</summary>
    public class ElementChangedEventArgs : DataChangedEventArgs
    {
        public Identifier DictionaryId { get; set; }
    }
}
