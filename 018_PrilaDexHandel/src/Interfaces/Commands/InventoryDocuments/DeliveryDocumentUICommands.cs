/*
 * Defines the delivery document commands: edit, view, print, export and list, plus selection
 * helpers and a separator entry. Each command lives in a private static field that is created
 * during type initialisation and returned by a get-only static property. Every caller therefore
 * gets the same instance, and handlers must be registered against that instance.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.InventoryDocuments
{
    public class DeliveryDocumentUICommands
    {
        /// <summary>
        /// A RoutedCommand that finds no CommandBinding for this instance reports that it cannot
        /// execute, so controls bound to it stay disabled until a view binds it.
        /// </summary>
        public static RoutedUICommand EditDeliveryDocument
        {
            get
            {
                return editDeliveryDocument;
            }
        }

        public static RoutedUICommand ViewDeliveryDocument
        {
            get
            {
                return viewDeliveryDocument;
            }
        }

        /// <summary>
        /// The label is a single dash. WPF gives it no special meaning, so whatever code builds the
        /// menu decides how to show it.
        /// </summary>
        public static RoutedUICommand Separator
        {
            get
            {
                return _separator;
            }
        }

        public static RoutedUICommand SelectAll
        {
            get
            {
                return selectAll;
            }
        }

        public static RoutedUICommand ReverseSelection
        {
            get
            {
                return reverseSelection;
            }
        }

        /// <summary>
        /// The label is the generic printouts word, the same text that the print commands in the
        /// other command classes use.
        /// </summary>
        public static RoutedUICommand PrintDeliveryDocument
        {
            get
            {
                return printDeliveryDocument;
            }
        }

        public static RoutedUICommand ExportDeliveryDocument
        {
            get
            {
                return exportDeliveryDocumment;
            }
        }

        public static RoutedUICommand ShowDeliveryDocuments
        {
            get
            {
                return showDeliveryDocuments;
            }
        }

        /// <summary>
        /// The arguments are the Polish label shown to users, the command's Name and the owner type
        /// it is registered under.
        /// </summary>
        private static RoutedUICommand editDeliveryDocument =
        new RoutedUICommand("Edytuj dokument dostawy", "EditDeliveryDocument", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand viewDeliveryDocument =
           new RoutedUICommand("Przeglądaj dokument dostawy", "ViewDeliveryDocument", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand _separator =
          new RoutedUICommand("-", "Separator", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand selectAll =
          new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand reverseSelection =
          new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand printDeliveryDocument =
           new RoutedUICommand("Wydruki", "PrintDeliveryDocument", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand exportDeliveryDocumment =
           new RoutedUICommand("Export", "ExportDeliveryDocument", typeof(DeliveryDocumentUICommands));

        private static RoutedUICommand showDeliveryDocuments =
           new RoutedUICommand("Pokaż dostawy", "ShowDeliveryDocuments", typeof(DeliveryDocumentUICommands));
    }
}
