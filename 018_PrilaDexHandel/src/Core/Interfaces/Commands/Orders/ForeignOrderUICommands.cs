/*
 * Holds the routed commands for foreign-order lists and forms, such as creating, viewing, editing,
 * selecting, copying, printing, exporting and previewing. Each command is built once in a static
 * initializer and returned unchanged by its property, so bindings in views and handlers elsewhere
 * refer to the same object. Commands route by instance, not by their Name string, so two entries
 * with the same text or name remain separate commands.
 */
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Orders
{
	public static class ForeignOrderUICommands
	{
		private static RoutedUICommand newOrder = new RoutedUICommand("Nowe zamówienie", "NewOrder", typeof(ForeignOrderUICommands));
		/// <summary>
		/// This has the same text and name as newOrder but is a different instance, so a command
		/// binding for NewOrder does not handle it and it needs its own binding.
		/// </summary>
		private static RoutedUICommand newForeignOrderCommandWithMenu = new RoutedUICommand("Nowe zamówienie", "NewOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand viewOrder = new RoutedUICommand("Przeglądaj zamówienie", "ViewOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand editOrder = new RoutedUICommand("Edytuj zamówienie", "EditOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand selectAll = new RoutedUICommand("Zaznacz wszystkie", "EditOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand reverseSelecterion = new RoutedUICommand("Odwróć selekcję", "EditOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand copyToCliboard = new RoutedUICommand("Kopiuj do schowka", "EditOrder", typeof(ForeignOrderUICommands));
		private static RoutedUICommand showOrders = new RoutedUICommand("Pokaż zamówienia", "ShowOrders", typeof(ForeignOrderUICommands));
		private static RoutedUICommand printOrder = new RoutedUICommand("Wydruki", "ShowOrders", typeof(ForeignOrderUICommands));
		private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(ForeignOrderUICommands));
		/// <summary>
		/// Unlike the others, this is an auto-property with an initializer, so it has no separate
		/// backing field. It is still created once and can only be read.
		/// </summary>
		public static RoutedUICommand ExportGridDataToExcel { get; } = new RoutedUICommand("Export do Excela", "ExportGridDataToExcel", typeof(ForeignOrderUICommands));
		private static RoutedUICommand generateWaybill = new RoutedUICommand("Generuj list przewozowy", "GenerateWaybill", typeof(ForeignOrderUICommands));
		private static RoutedUICommand showForeignOrderPositionsCardIndex = new RoutedUICommand("Kartoteka pozycji", "ShowForeignOrderPositionsCardIndex", typeof(ForeignOrderUICommands));
		/// <summary>
		/// This shares its display text with viewOrder but is its own instance, so the position
		/// card index view can bind a handler that is separate from ViewOrder.
		/// </summary>
		private static RoutedUICommand viewOrderFromPositionCardIndex = new RoutedUICommand("Przeglądaj zamówienie", "ViewOrderFromPositionCardIndex", typeof(ForeignOrderUICommands));
		/// <summary>
		/// It is exposed as ShowPreviewCommand, the only property in this class whose name ends in
		/// Command.
		/// </summary>
		private static RoutedUICommand showPreviewCommand = new RoutedUICommand("Wyświetl podgląd", "ShowPreview", typeof(ForeignOrderUICommands));


		public static RoutedUICommand NewOrder
		{
			get { return newOrder; }
		}

		public static RoutedUICommand NewForeignOrderCommandWithMenu
		{
			get { return newForeignOrderCommandWithMenu; }
		}

		public static RoutedUICommand ViewOrder
		{
			get { return viewOrder; }
		}

		public static RoutedUICommand EditOrder
		{
			get { return editOrder; }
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

		public static RoutedUICommand GenerateWaybill
		{
			get { return generateWaybill; }
		}

		public static RoutedUICommand ShowForeignOrderPositionsCardIndex
		{
			get { return showForeignOrderPositionsCardIndex; }
		}

		public static RoutedUICommand ViewOrderFromPositionCardIndex
		{
			get { return viewOrderFromPositionCardIndex; }
		}

		public static RoutedUICommand ShowPreviewCommand
		{
			get { return showPreviewCommand; }
		}

	}
}
