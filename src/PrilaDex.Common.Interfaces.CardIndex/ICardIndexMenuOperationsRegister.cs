using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Collects the menu operations that modules add to the card indexes.
    /// </summary>
    public interface ICardIndexMenuOperationsRegister
    {
        event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;

        /// <summary>Asks the modules (MenuOperationsNeeded) for the operations of the named card index.</summary>
        IList<CardIndexMenuOperation> GetMenuOperations(string cardIndexName, object parameter);
    }

    /// <summary>The register of the card indexes' menu operations, shared by the modules.</summary>
    public class CardIndexMenuOperationsRegister : ICardIndexMenuOperationsRegister
    {
        public event EventHandler<MenuOperationsNeededEventArgs> MenuOperationsNeeded;

        public IList<CardIndexMenuOperation> GetMenuOperations(string cardIndexName, object parameter)
        {
            var args = new MenuOperationsNeededEventArgs(cardIndexName, parameter);
            MenuOperationsNeeded?.Invoke(this, args);
            return args.MenuOperations;
        }
    }
}
