/*
 * Defines the routed commands for contractor screens. Each command is created once in a static
 * field and returned by a read-only property, so every caller gets the same instance. WPF command
 * bindings match commands by instance, so views handle these by binding to the properties here.
 * The first string is the display text, which a MenuItem can show as its header; the second is the
 * command name; the owner type is this class.
 */
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Contractors
{
	public static class ContractorUICommands
	{
		private static RoutedUICommand newContractor = new RoutedUICommand("Nowy kontrahent", "NewContractor", typeof(ContractorUICommands));

		private static RoutedUICommand editContractor = new RoutedUICommand("Edytuj kontrahenta", "EditContractor",
			typeof(ContractorUICommands));

		private static RoutedUICommand showContractor = new RoutedUICommand("Pokaż kontrahentów", "ShowContractor",
			typeof(ContractorUICommands));

		private static RoutedUICommand openNewContractrosTab = new RoutedUICommand("Pokaż kontrahentów w nowej zakładce", "OpenNewContractorsTab",
			typeof(ContractorUICommands));

		/// <summary>
		/// The add and remove filter commands are separate instances, so a view can bind each one
		/// to its own handler and CanExecute test.
		/// </summary>
		private static RoutedUICommand addContractorsFilter = new RoutedUICommand("Dodaj Filtr", "AddContractorsFilter",
			typeof(ContractorUICommands));

		private static RoutedUICommand removeContractorsFilter = new RoutedUICommand("Usuń Filtr", "RemoveContractorsFilter",
			typeof(ContractorUICommands));
        private static RoutedUICommand deleteContractor = new RoutedUICommand("Usuń Kontrahenta", "DeleteContractor",
            typeof(ContractorUICommands));

        public static RoutedUICommand NewContractor
		{
			get { return newContractor; }
		}

		public static RoutedUICommand EditContractor
		{
			get { return editContractor; }
		}

		public static RoutedUICommand ShowContractor
		{
			get { return showContractor; }
		}

		public static RoutedUICommand OpenNewContractrosTab
		{
			get { return openNewContractrosTab; }
		}

		public static RoutedUICommand AddContractorsFilter
		{
			get { return addContractorsFilter; }
		}

		public static RoutedUICommand RemoveContractorsFilter
		{
			get { return removeContractorsFilter; }
		}
		public static RoutedUICommand DeleteContractor
		{
			get { return deleteContractor; }
		}
    }
}
