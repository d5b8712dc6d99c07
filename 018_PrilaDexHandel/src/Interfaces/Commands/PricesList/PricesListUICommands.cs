/*
 * Defines the routed commands for the price-list views, each built once in a static field and
 * exposed through an expression-bodied getter, so all XAML references and CommandBindings share
 * one instance. The class can be instantiated, but every member is static.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.PricesList
{
    public class PricesLIstUICommands
    {
        private static RoutedUICommand newPricesList = new RoutedUICommand("Nowy cennik", "NewPricesList", typeof(PricesLIstUICommands));
        public static RoutedUICommand NewPricesList => newPricesList;

        /// <summary>
        /// Has the same display text as NewPricesList but its own name and instance, so WPF treats
        /// the two as separate commands that can be bound to different handlers.
        /// </summary>
        private static RoutedUICommand newPricesListWithMenu = new RoutedUICommand("Nowy cennik", "NewPricesListWithMenu", typeof(PricesLIstUICommands));
        public static RoutedUICommand NewPricesListWithMenu => newPricesListWithMenu;

        private static RoutedUICommand deletePricesList = new RoutedUICommand("Usuń cennik", "DeletePricesList", typeof(PricesLIstUICommands));
        public static RoutedUICommand DeletePricesList => deletePricesList;

        private static RoutedUICommand viewPricesList = new RoutedUICommand("Przeglądaj towar", "ViewPricesList", typeof(PricesLIstUICommands));
        public static RoutedUICommand ViewPricesList => viewPricesList;

        private static RoutedUICommand exportToExcel = new RoutedUICommand("Export", "Export", typeof(PricesLIstUICommands));
        public static RoutedUICommand ExportToExcel => exportToExcel;

        private static RoutedUICommand importFromExcel = new RoutedUICommand("Import", "Import", typeof(PricesLIstUICommands));
        public static RoutedUICommand ImportFromExcel => importFromExcel;

        private static RoutedUICommand openPriceListPriceHistory = new RoutedUICommand("Historia cen", "Historia cen", typeof(PricesLIstUICommands));
        public static RoutedUICommand OpenPriceListPriceHistory => openPriceListPriceHistory;
    }
}
