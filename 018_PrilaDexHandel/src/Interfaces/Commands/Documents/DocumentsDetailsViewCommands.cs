/*
 * Holds three shared RoutedUICommand instances for a document details view, each exposed through a
 * get-only static property and created once when the class is initialised.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Documents
{
    public class DocumentsDetailsViewCommands
    {
        public static RoutedUICommand AddProductsFromCardIndex
        {
            get
            {
                return addProductsFromCardIndex;
            }
        }

        public static RoutedUICommand RemoveSelectedPositions
        {
            get 
            { 
              return removeSelectedPositions;
            }
        }

        public static RoutedUICommand SetDiscount
        {
            get 
            {
             return setDiscount; 
            }
        }

        /// <summary>
        /// The constructor arguments are the UI label, the command name and the owner type. Command
        /// bindings match on the instance, not on the name, so each command here needs its own
        /// binding.
        /// </summary>
        private static RoutedUICommand addProductsFromCardIndex =
         new RoutedUICommand("Dodaj towary z kartoteki", "AddManyItems", typeof(DocumentsDetailsViewCommands));

        private static RoutedUICommand removeSelectedPositions =
         new RoutedUICommand("Usuń wybrane pozycje", "AddManyItems", typeof(DocumentsDetailsViewCommands));

        private static RoutedUICommand setDiscount = 
          new RoutedUICommand("Ustaw rabat", "SetDiscount", typeof(DocumentsDetailsViewCommands));
    }
}
