using System;

namespace Symfonia.Common.Defs
{
    /// <summary>Event data through which the handlers hand a result back to the raiser.</summary>
    public class ResultEventArgs<T> : EventArgs
    {
        public T Result { get; set; }
    }
}
