/*
 * Declares three shared routed commands for periodic sales report windows: viewing a report
 * document, showing its attributions and opening the VAT registers. Each is created once and
 * exposed read-only, and what it does comes from CommandBindings.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Sales
{
  public static class PeriodicSalesReportsUICommands
  {
    private static RoutedUICommand viewPeriodicSaleReportDocument = new RoutedUICommand("Przeglądaj dokument raportu okresowego", "ViewPeriodicSaleReport", typeof(PeriodicSalesReportsUICommands));
    public static RoutedUICommand ViewPeriodicSaleReportDocument
    {
      get { return viewPeriodicSaleReportDocument; }
    }
    /// <summary>
    /// WPF matches a CommandBinding to a command by object, not by its Name string. Each of these
    /// properties therefore needs its own binding.
    /// </summary>
    private static RoutedUICommand viewAttribution = new RoutedUICommand("Dekretacje", "PokazDekretacje", typeof(PeriodicSalesReportsUICommands));
    public static RoutedUICommand ViewAttribution
    {
      get { return viewAttribution; }
    }
    private static RoutedUICommand viewRejestrVat = new RoutedUICommand("Rejestry Vat...", "PokazDekretacje", typeof(PeriodicSalesReportsUICommands));
    public static RoutedUICommand ViewRejestrVat
    {
      get { return viewRejestrVat; }
    }
  }
}
