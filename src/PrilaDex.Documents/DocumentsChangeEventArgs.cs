using System;
using System.Collections.Generic;
using System.ComponentModel;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Elements about to be inserted or updated; a handler may refuse the change with a message for the user.
    /// </summary>
    public class CancelElementsChangingEventArgs<T> : CancelEventArgs
    {
        public CancelElementsChangingEventArgs(IEnumerable<T> elements, DataChangeType changeType)
        {
            Elements = new List<T>(elements);
            ChangeType = changeType;
        }

        public List<T> Elements { get; }
        public DataChangeType ChangeType { get; }
        public string CancelMessage { get; private set; }

        public void CancelEvent(string message)
        {
            Cancel = true;
            CancelMessage = message;
        }
    }

    /// <summary>
    /// Elements about to be deleted; a handler may refuse the deletion with a message for the user.
    /// </summary>
    public class CancelElementsDeletingEventArgs<T> : CancelElementsChangingEventArgs<T>
    {
        public CancelElementsDeletingEventArgs(IEnumerable<T> elements) : base(elements, DataChangeType.Delete) { }
    }

    /// <summary>
    /// Elements that have been inserted or updated.
    /// </summary>
    public class ElementsChangedEventArgs<T> : EventArgs
    {
        public ElementsChangedEventArgs(IEnumerable<T> elements, DataChangeType changeType)
        {
            Elements = new List<T>(elements);
            ChangeType = changeType;
        }

        public List<T> Elements { get; }
        public DataChangeType ChangeType { get; }
    }

    /// <summary>
    /// Identifiers of the elements that have been deleted.
    /// </summary>
    public class ElementsDeletedEventArgs : EventArgs
    {
        public ElementsDeletedEventArgs(IEnumerable<IIdentifier> ids)
        {
            Ids = new List<IIdentifier>(ids);
        }

        public List<IIdentifier> Ids { get; }
    }
}
