using System.ComponentModel;

namespace PrilaDex.Manufacturing.Core.CustomEventArgs
{
    /// <summary>Event data a handler may cancel, with the data the event is about (e.g. the serial numbers a report is built for).</summary>
    public class CancelableEventArgs : CancelEventArgs
    {
        public CancelableEventArgs(bool cancel, object data) : base(cancel)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
