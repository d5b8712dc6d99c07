/*
 * Routed commands for own-order lists and forms: creating an order (plainly or with a menu),
 * editing, viewing, selecting, copying, printing, exporting and the position card index. Each
 * command is created once in a static initializer and returned by a read-only property, so every
 * binding refers to the same object. Routing matches commands by instance, so these commands are
 * distinct from the similarly named commands in the other order command classes.
 */
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Orders
{
	public static class OwnOrderUICommands
	{
		/// <summary>
		/// Its text, name and owner match OrderUICommands.NewOrder, but it is a new instance
		/// created here. Bindings for that command therefore do not handle this one.
		/// </summary>
		private static RoutedUICommand newOrder = new RoutedUICommand("Nowe zamówienie", "NewOrder", typeof(OrderUICommands));
		private static RoutedUICommand newOwnOrderCommandWithMenu = new RoutedUICommand("Nowe zamówienie", "NewOrderCommandWithMenu", typeof(ForeignOrderUICommands));
		private static RoutedUICommand editOrder = new RoutedUICommand("Edytuj zamówienie", "EditOrder", typeof(OrderUICommands));
		private static RoutedUICommand viewOrder = new RoutedUICommand("Przeglądaj zamówienie", "ViewOrder", typeof(OrderUICommands));
		private static RoutedUICommand selectAll = new RoutedUICommand("Zaznacz wszystkie", "EditOrder", typeof(OwnOrderUICommands));
		private static RoutedUICommand reverseSelecterion = new RoutedUICommand("Odwróć selekcję", "EditOrder", typeof(OwnOrderUICommands));
		private static RoutedUICommand copyToCliboard = new RoutedUICommand("Kopiuj do schowka", "EditOrder", typeof(OwnOrderUICommands));
		private static RoutedUICommand showOrders = new RoutedUICommand("Pokaż zamówienia", "ShowOrders", typeof(OrderUICommands));
		private static RoutedUICommand printOrder = new RoutedUICommand("Wydruki", "ShowOrders", typeof(OwnOrderUICommands));
		private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(ForeignOrderUICommands));
		/// <summary>
		/// This is an auto-property with an initializer instead of a field and getter pair. It is
		/// distinct from ForeignOrderUICommands.ExportGridDataToExcel, because each class builds
		/// its own instance.
		/// </summary>
		public static RoutedUICommand ExportGridDataToExcel { get; } = new RoutedUICommand("Export do Excela", "ExportGridDataToExcel", typeof(ForeignOrderUICommands));
		private static RoutedUICommand showOwnOrderPositionsCardIndex = new RoutedUICommand("Kartoteka pozycji", "ShowOwnOrderPositionsCardIndex", typeof(OwnOrderUICommands));
		/// <summary>
		/// This shares its text with viewOrder but is its own instance, so the position card index
		/// can bind a separate handler for it.
		/// </summary>
		private static RoutedUICommand viewOwnOrderFromPositionCardIndex = new RoutedUICommand("Przeglądaj zamówienie", "ViewOrder", typeof(OwnOrderUICommands));

		public static RoutedUICommand NewOrder
		{
			get { return newOrder; }
		}

		public static RoutedUICommand NewOwnOrderCommandWithMenu
		{
			get { return newOwnOrderCommandWithMenu; }
		}

		public static RoutedUICommand EditOrder
		{
			get { return editOrder; }
		}

		public static RoutedUICommand ViewOrder
		{
			get { return viewOrder; }
		}

		public static RoutedUICommand SelectAll
		{
			get { return selectAll; }
		}

		public static RoutedUICommand ReverseSelection
		{
			get { return reverseSelecterion; }
		}

		public static RoutedUICommand CopyToClipboard
		{
			get { return copyToCliboard; }
		}

		public static RoutedUICommand ShowOrders
		{
			get { return showOrders; }
		}

		public static RoutedUICommand PrintOrder
		{
			get { return printOrder; }
		}

		public static RoutedUICommand Separator
		{
			get { return _separator; }
		}

		public static RoutedUICommand ShowOwnOrderPositionsCardIndex
		{
			get { return showOwnOrderPositionsCardIndex; }
		}

		public static RoutedUICommand ViewOwnOrderFromPositionCardIndex
		{
			get { return viewOwnOrderFromPositionCardIndex; }
		}

	}
}
