/*
 * Holds the routed commands of the contacts list and contact form as static instances shared by
 * every binding. Each property is created once, so handlers match a command by its instance.
 */
using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the contacts list and contact form. The second argument of each command is its name.
    /// </summary>
    public static class ContactUICommands
    {
        public static RoutedUICommand NewContact { get; } = new RoutedUICommand("Nowy kontakt", "NewContact", typeof(ContactUICommands));
        public static RoutedUICommand EditContact { get; } = new RoutedUICommand("Edytuj kontakt", "EditContact", typeof(ContactUICommands));
        public static RoutedUICommand RemoveContacts { get; } = new RoutedUICommand("Usuń kontakty", "RemoveContacts", typeof(ContactUICommands));
        public static RoutedUICommand ChangeOwnerForContacts { get; } = new RoutedUICommand("Zmień opiekuna", "ChangeOwnerForContacts", typeof(ContactUICommands));
        public static RoutedUICommand AddActivityContact { get; } = new RoutedUICommand("Dodaj czynność", "AddActivityContact", typeof(ContactUICommands));
        /// <summary>
        /// CreateOfferCommand and NewOffer are separate commands with different texts; a handler
        /// bound to one does not fire for the other.
        /// </summary>
        public static RoutedUICommand CreateOfferCommand { get; } = new RoutedUICommand("Utwórz ofertę", "CreateOfferCommand", typeof(ContactUICommands));
        public static RoutedUICommand NewOffer { get; } = new RoutedUICommand("Nowa oferta", "NewOffer", typeof(ContactUICommands));
        public static RoutedUICommand ExportContacts { get; } = new RoutedUICommand("Eksportuj kontakty", "ExportContacts", typeof(ContactUICommands));
        public static RoutedUICommand MakeContactAnonymous { get; } = new RoutedUICommand("Anonimizuj kontakt", "MakeContactAnonymous", typeof(ContactUICommands));
        /// <summary>
        /// This command has the same name and text as CalendarUICommands.PlanNewActivityCommand,
        /// and the same holds for RemoveActivityCommand. They are still separate instances, so each
        /// binding must reference this class.
        /// </summary>
        public static RoutedUICommand PlanNewActivityCommand { get; } = new RoutedUICommand("Zaplanuj czynność", "PlanNewActivityCommand", typeof(ContactUICommands));
        public static RoutedUICommand RemoveActivityCommand { get; } = new RoutedUICommand("Usuń czynność", "RemoveActivityCommand", typeof(ContactUICommands));
        /// <summary>
        /// Separator carries "-" as its text; nothing here attaches any action to it.
        /// </summary>
        public static RoutedUICommand Separator { get; } = new RoutedUICommand("-", "Separator", typeof(ContactUICommands));
    }
}
