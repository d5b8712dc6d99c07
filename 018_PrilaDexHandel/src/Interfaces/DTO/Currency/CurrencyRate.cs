/*
 * Pairs a currency string with its decimal rate; no logic.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Currency
{
    public class CurrencyRate
    {
        public string Currency { get; set; }
        public decimal Rate { get; set; }
    }
}
