/*
 * Holds the routed commands of the contractor form's contacts tab as static instances, created
 * once and shared by every binding.
 */
using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the contacts tab of the contractor form. The second argument of each command is its name.
    /// </summary>
    public static class ContractorContactsUiCommands
    {
        public static RoutedUICommand AddContractorContactCommand { get; } = new RoutedUICommand("Dodaj kontakt", "AddContractorContactCommand", typeof(ContractorContactsUiCommands));
        public static RoutedUICommand EditContractorContactCommand { get; } = new RoutedUICommand("Edytuj kontakt", "EditContractorContactCommand", typeof(ContractorContactsUiCommands));
        public static RoutedUICommand RemoveContractorContactCommand { get; } = new RoutedUICommand("Usuń kontakt", "RemoveContractorContactCommand", typeof(ContractorContactsUiCommands));
        /// <summary>
        /// The text matches PlanNewActivityCommand in other classes, but the name and the instance
        /// differ, so handlers of those commands do not react to this one.
        /// </summary>
        public static RoutedUICommand ScheduleNewActivityForContractorContactCommand { get; } = new RoutedUICommand("Zaplanuj czynność", "ScheduleNewActivityForContractorContactCommand", typeof(ContractorContactsUiCommands));
        /// <summary>
        /// A distinct instance from ContactUICommands.CreateOfferCommand despite the identical
        /// text.
        /// </summary>
        public static RoutedUICommand CreateOfferForContractorContactCommand { get; } = new RoutedUICommand("Utwórz ofertę", "CreateOfferForContractorContactCommand", typeof(ContractorContactsUiCommands));
    }
}
