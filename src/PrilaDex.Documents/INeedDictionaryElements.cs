using System;

namespace PrilaDex.Documents
{
    /// <summary>A document control that asks its host for dictionary elements.</summary>
    public interface INeedDictionaryElements
    {
        event EventHandler<NeedDictionaryElementsEventArgs> NeedElements;
    }
}
