/*
 * Turns an amount, given as a double, and a currency code into the amount written out in words.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.Clasifications;
namespace PrilaDex.Handel.Interfaces.HmfInterop
{
  public interface IHmfAmountToWordsConverter
  {
    /// <summary>
    /// Zapisuje kwotę słownie
    /// </summary>
    string AmountToWordsConverter(double amount, string currency);
  }
}
