using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Asks the modules for the menu operations of a card index; a handler adds them to
    /// MenuOperations and may set CanExecute.
    /// </summary>
    public class MenuOperationsNeededEventArgs : EventArgs
    {
        public MenuOperationsNeededEventArgs(string cardIndexName, object parameter)
        {
            CardIndexName = cardIndexName;
            Parameter = parameter;
        }

        public string CardIndexName { get; }

        public object Parameter { get; }

        public bool CanExecute { get; set; }

        public IList<CardIndexMenuOperation> MenuOperations { get; } = new List<CardIndexMenuOperation>();
    }
}
