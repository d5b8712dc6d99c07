/*
 * Exposes one routed command for viewing a sale document, created once in a static field and
 * shared by every binding through its getter.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Sales
{
    public static class VindicationUICommands
    {
        private static RoutedUICommand viewVindicationSaleDocument = new RoutedUICommand("Przeglądaj dokument", "ViewVindicationSaleDocument", typeof(VindicationUICommands));
        public static RoutedUICommand ViewVindicationSaleDocument => viewVindicationSaleDocument;
    }
}
