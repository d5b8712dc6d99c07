using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public class StateChangedEventArgs : EventArgs
    {
    }
}
