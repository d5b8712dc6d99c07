/*
 * Exposes one shared routed command for choosing a currency rate. The static field makes every
 * binding refer to the same instance.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Products
{
    public static class CurrencyUICommands
    {
        private static RoutedUICommand chooseCurrencyRate = new RoutedUICommand("Wybierz kurs", "ChooseCurrencyRate", typeof(CurrencyUICommands));
        public static RoutedUICommand ChooseCurrencyRate
        {
            get { return chooseCurrencyRate; }
        }
    }
}
