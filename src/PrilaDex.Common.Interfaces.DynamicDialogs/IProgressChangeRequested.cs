using System;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    /// <summary>
    /// A process that drives a progress bar of a dynamic dialog.
    /// </summary>
    public interface IProgressChangeRequested
    {
        event EventHandler<ProgressChangeRequestedEventArgs> ProgressChangeRequested;
    }
}
