/*
 * Holds the calendar's routed commands as static instances that views bind to and handlers attach
 * to.
 */
using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the calendar (activities). The second argument of each command is its name.
    /// </summary>
    public static class CalendarUICommands
    {
        /// <summary>
        /// The first argument is the text shown to the user. Owning type CalendarUICommands makes
        /// this a different instance from the same-named command in ContactUICommands.
        /// </summary>
        public static RoutedUICommand PlanNewActivityCommand { get; } = new RoutedUICommand("Zaplanuj czynność", "PlanNewActivityCommand", typeof(CalendarUICommands));
        public static RoutedUICommand RemoveActivityCommand { get; } = new RoutedUICommand("Usuń czynność", "RemoveActivityCommand", typeof(CalendarUICommands));
        public static RoutedUICommand AddFileActivityCommand { get; } = new RoutedUICommand("Dodaj plik", "AddFileActivityCommand", typeof(CalendarUICommands));
        public static RoutedUICommand OpenSearchFormCommand { get; } = new RoutedUICommand("Wyszukaj czynności", "OpenSearchFormCommand", typeof(CalendarUICommands));
    }
}
