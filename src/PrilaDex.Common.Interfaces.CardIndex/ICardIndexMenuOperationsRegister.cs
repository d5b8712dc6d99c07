using System;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Collects the menu operations that modules add to the card indexes.
    /// </summary>
    public interface ICardIndexMenuOperationsRegister
    {
        event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;
    }
}
