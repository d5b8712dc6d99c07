using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    public class ProgressChangedEventArgs : EventArgs
    {
    }
}
