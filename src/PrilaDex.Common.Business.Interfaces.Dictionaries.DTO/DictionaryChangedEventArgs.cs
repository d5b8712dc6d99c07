/*
 * Event data of DictionaryChanged; it adds no members to EventArgs.
 */
using System;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.DTO
{
    public class DictionaryChangedEventArgs : EventArgs
    {
    }
}
