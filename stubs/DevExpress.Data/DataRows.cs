// Stand-in for the DevExpress.Data row holders that the WPF grid code of part 013 reads: the placeholder of
// a row not loaded yet, the read-only copy of a row made on another thread, and the substitute-filter
// event arguments.
using System;
using DevExpress.Data.Filtering;

namespace DevExpress.Data
{
    /// <summary>Stands for a row whose data has not been loaded yet.</summary>
    public sealed class NotLoadedObject
    {
        public static readonly NotLoadedObject Instance = new NotLoadedObject();
        NotLoadedObject() { }
    }

    /// <summary>Keeps the rows an asynchronous server-mode source has loaded; named by the scripting references (typeof) only.</summary>
    public class AsyncServerModeListSourceRowsKeeperEx { }

    public class SubstituteFilterEventArgs : EventArgs
    {
        public SubstituteFilterEventArgs(CriteriaOperator filter) { Filter = filter; }
        public CriteriaOperator Filter { get; set; }
    }
}

namespace DevExpress.Data.Async.Helpers
{
    /// <summary>A row's values copied (Content, by property order) for a thread other than the row's own.</summary>
    public class ReadonlyThreadSafeProxyForObjectFromAnotherThread
    {
        public ReadonlyThreadSafeProxyForObjectFromAnotherThread(object originalRow, object[] content) { OriginalRow = originalRow; Content = content; }
        public object OriginalRow { get; }
        public object[] Content { get; }
    }
}
