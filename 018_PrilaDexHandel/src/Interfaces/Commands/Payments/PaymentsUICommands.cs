/*
 * Defines the payment commands: new payment (plain or with a menu), edit, show, export to Excel,
 * print, attribution, selection helpers and a separator. The class is static, so it cannot be
 * instantiated and only holds these commands. Each command is a private static field returned by a
 * get-only property, except PrintPaysMenu, which is an auto-property with an initialiser. All of
 * them are created once during type initialisation and shared by every screen that binds them.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Payments
{
    public static class PaymentsUICommands
    {
        public static RoutedUICommand NewPays
        {
            get
            {
                return newPays;
            }
        }

        /// <summary>
        /// It has the same label as NewPays and is told apart only by its instance and Name.
        /// </summary>
        public static RoutedUICommand NewPaysCommandWithMenu
        {
            get
            {
                return newPaysCommandWithMenu;
            }
        }

        public static RoutedUICommand EditPays
        {
            get
            {
                return editPays;
            }
        }

        public static RoutedUICommand ExportToExcel
        {
            get
            {
                return exportToExcel;
            }
        }

        public static RoutedUICommand ShowPays
        {
            get
            {
                return showPays;
            }
        }

        public static RoutedUICommand PrintPays
        {
            get
            {
                return printPays;
            }
        }

        /// <summary>
        /// It shares the Wydruki label with PrintPays. Being a get-only auto-property, it cannot be
        /// reassigned after type initialisation.
        /// </summary>
        public static RoutedUICommand PrintPaysMenu { get; } =
             new RoutedUICommand("Wydruki", "PrintPaysMenu", typeof(PaymentsUICommands));

        /// <summary>
        /// The label is a single dash, but WPF handles it as an ordinary command.
        /// </summary>
        public static RoutedUICommand Separator
        {
            get
            {
                return _separator;
            }
        }

        /// <summary>
        /// This is distinct from the SelectAll commands of the inventory and delivery classes, so
        /// each screen binds its own.
        /// </summary>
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

        public static RoutedUICommand PaymentsDocumentAttribution
        {
            get
            {
                return paymentsDocumentAttribution;
            }
        }

        /// <summary>
        /// The arguments are the label, the Name and the owner type; the owner here is a static
        /// class, which typeof accepts.
        /// </summary>
        private static RoutedUICommand newPays =
          new RoutedUICommand("Nowa płatność", "NewPays", typeof(PaymentsUICommands));

        private static RoutedUICommand newPaysCommandWithMenu =
           new RoutedUICommand("Nowa płatność", "NewPaysCommandWithMenu", typeof(PaymentsUICommands));

        private static RoutedUICommand editPays =
           new RoutedUICommand("Edytuj płatność", "EditPays", typeof(PaymentsUICommands));

        private static RoutedUICommand exportToExcel =
           new RoutedUICommand("Eksportuj do excela", "ExportToExcel", typeof(PaymentsUICommands));

        private static RoutedUICommand showPays =
           new RoutedUICommand("Pokaż płatność", "ShowPays", typeof(PaymentsUICommands));

        private static RoutedUICommand printPays =
            new RoutedUICommand("Wydruki", "PrintPays", typeof(PaymentsUICommands));

        private static RoutedUICommand _separator =
          new RoutedUICommand("-", "Separator", typeof(PaymentsUICommands));

        private static RoutedUICommand selectAll =
          new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(PaymentsUICommands));

        private static RoutedUICommand reverseSelection =
          new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(PaymentsUICommands));

        /// <summary>
        /// This field is initialised last. Its Dekretacja label matches the inventory attribution
        /// commands, but the instance is independent.
        /// </summary>
        private static RoutedUICommand paymentsDocumentAttribution =
          new RoutedUICommand("Dekretacja", "PaymentsDocumentAttribution", typeof(PaymentsUICommands));
    }
}
