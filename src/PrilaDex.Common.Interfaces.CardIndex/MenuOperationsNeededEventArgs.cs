using System;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    public class MenuOperationsNeededEventArgs : EventArgs
    {
    }
}
