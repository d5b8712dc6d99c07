/*
 * Defines the routed commands for reservation documents: edit, view, new, export, selection and a
 * separator entry. Each is created once in a static field and returned by its getter, so XAML and
 * CommandBindings always see the same instance. The class itself is instantiable but holds only
 * static members.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Reservations
{
    public class ReservationDocumentUICommands
    {
        private static RoutedUICommand editReservationDocument = new RoutedUICommand("Edytuj dokument rezerwacji", "EditReservationDocument", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand EditReservationDocument => editReservationDocument;

        private static RoutedUICommand viewReservationDocument = new RoutedUICommand("Przeglądaj dokument rezerwacji", "ViewReservationDocument", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand ViewReservationDocument => viewReservationDocument;

        /// <summary>
        /// Separator entry whose text is a single hyphen, owned by this class rather than shared
        /// with other command classes.
        /// </summary>
        private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand Separator => _separator;

        private static RoutedUICommand selectAll = new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand SelectAll => selectAll;

        private static RoutedUICommand reverseSelection = new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand ReverseSelection => reverseSelection;

        private static RoutedUICommand exportReservationDocument = new RoutedUICommand("Export", "ExportReservationDocument", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand ExportReservationDocument => exportReservationDocument;

        /// <summary>
        /// Declared last but independent of order; static field initializers here have no
        /// dependencies on one another.
        /// </summary>
        private static RoutedUICommand newReservationDocument = new RoutedUICommand("Nowa rezerwacja", "NewReservationDocument", typeof(ReservationDocumentUICommands));
        public static RoutedUICommand NewReservationDocument => newReservationDocument;
    }
}
