/*
 * Holds the routed WPF commands for the change-history views. Each command is created once in a
 * static field initializer and handed out by a getter, so every menu item, button and
 * CommandBinding that refers to, say, ShowEntityHistory gets the same instance. WPF matches an
 * invoked command to its CommandBinding by that shared instance.
 */
using PrilaDex.Handel.Core.Interfaces.Commands.Products;
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands
{
	public static class ChangeHistoryUICommands
	{
		private static RoutedUICommand _navigateToCardIndex = new RoutedUICommand("Historia zmian", "NavigateToCardIndex", typeof(ChangeHistoryUICommands));
		private static RoutedUICommand _showHistoryDetails = new RoutedUICommand("Szczegóły zaznaczonego dokumentu/obiektu", "ShowHistoryDetails", typeof(ChangeHistoryUICommands));
		private static RoutedUICommand _showEntityHistory = new RoutedUICommand("Pełna historia zaznaczonego dokumentu/obiektu", "ShowEntityHistory", typeof(ChangeHistoryUICommands));
		private static RoutedUICommand _showEntity = new RoutedUICommand("Wyświetl aktualne dane dokumentu/obiektu", "ShowEntity", typeof(ChangeHistoryUICommands));
		/// <summary>
		/// Unlike the other fields, Separator is created with ProductUICommands as its owner type,
		/// which is why the Products namespace is imported; its text is a single hyphen rather than
		/// an action label.
		/// </summary>
		private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(ProductUICommands));
		private static RoutedUICommand _selectAllHistoryChanges = new RoutedUICommand("Zaznacz wszystkie", "SelectAllHistoryChanges", typeof(ChangeHistoryUICommands));
		private static RoutedUICommand _reverseSelection = new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(ChangeHistoryUICommands));

		public static RoutedUICommand NavigateToCardIndex => _navigateToCardIndex;
		public static RoutedUICommand ShowHistoryDetails => _showHistoryDetails;
		public static RoutedUICommand ShowEntityHistory => _showEntityHistory;
		public static RoutedUICommand ShowEntity => _showEntity;
		public static RoutedUICommand Separator => _separator;
		public static RoutedUICommand SelectAllHistoryChanges => _selectAllHistoryChanges;
		public static RoutedUICommand ReverseSelection => _reverseSelection;
	}
}
