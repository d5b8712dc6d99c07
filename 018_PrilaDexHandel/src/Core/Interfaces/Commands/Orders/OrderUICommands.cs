/*
 * Routed commands for order screens: creating, editing and listing orders, adding and removing
 * filters, position dimensions, invoicing, the release document and adding several positions at
 * once. Each is one static instance behind a read-only property and is owned by this class, so
 * bindings match on these objects.
 */
using System.Windows;
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Orders
{
	public static class OrderUICommands
	{
		private static RoutedUICommand newOrder = new RoutedUICommand("Nowe zamówienie", "NewOrder", typeof(OrderUICommands));
		private static RoutedUICommand editOrder = new RoutedUICommand("Edytuj zamówienie", "EditOrder", typeof(OrderUICommands));
		private static RoutedUICommand showOrders = new RoutedUICommand("Pokaż zamówienia", "ShowOrders", typeof(OrderUICommands));
		/// <summary>
		/// Filters use a pair of add and remove commands with their own names, so a view can enable
		/// each one separately through CanExecute.
		/// </summary>
		private static RoutedUICommand addOrdersFilter = new RoutedUICommand("Dodaj Filtr", "AddOrdersFilter", typeof(OrderUICommands));
		private static RoutedUICommand removeOrdersFilter = new RoutedUICommand("Usuń Filtr", "RemoveOrdersFilter", typeof(OrderUICommands));
		private static RoutedUICommand showAnaliticalDimensionsOfPositions = new RoutedUICommand("Wymiarowanie pozycji dokumentu", "ShowAnaliticalDimensionsOfPositions", typeof(OrderUICommands));
		/// <summary>
		/// CreateInvoice and PublishDocument are separate instances, so a view binds a handler for
		/// each. Routing does not go by their names or texts.
		/// </summary>
		private static RoutedUICommand createInvoice = new RoutedUICommand("Wystaw fakturę", "CreateInvoice", typeof(OrderUICommands));
		private static RoutedUICommand publishDocument = new RoutedUICommand("Dokument wydania", "PublishDocument", typeof(OrderUICommands));
		private static RoutedUICommand addManyItems = new RoutedUICommand("Dodaj kilka pozycji", "AddManyItems", typeof(OrderUICommands));

		public static RoutedUICommand NewOrder
		{
			get { return newOrder; }
		}

		public static RoutedUICommand EditOrder
		{
			get { return editOrder; }
		}

		public static RoutedUICommand ShowOrders
		{
			get { return showOrders; }
		}

		public static RoutedUICommand AddOrdersFilter
		{
			get { return addOrdersFilter; }
		}

		public static RoutedUICommand RemoveOrdersFilter
		{
			get { return removeOrdersFilter; }
		}

		public static RoutedUICommand ShowAnaliticalDimensionsOfPositions
		{
			get { return showAnaliticalDimensionsOfPositions; }
		}

		public static RoutedUICommand CreateInvoice
		{
			get { return createInvoice; }
		}

		public static RoutedUICommand PublishDocument
		{
			get { return publishDocument; }
		}

		public static RoutedUICommand AddManyItems
		{
			get { return addManyItems; }
		}

	}
}
