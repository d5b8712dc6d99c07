using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public class ProgressChangeRequestedEventArgs : EventArgs
    {
    }
}
