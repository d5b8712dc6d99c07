/*
 * Polish user messages for reservation editing: a field minimum of zero, a fixed quantity sum for
 * set elements, and a builder for a not-enough-product message.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class ReservationMessages
    {
        #region Const consts

        /// <summary>
        /// 'Minimalna wartośc pola to 0.'
        /// </summary>
        public const string MinimalValue0 = "Minimalna wartośc pola to 0.";

        /// <summary>
        /// CannotEditElementOfSetQuantity
        /// </summary>
        public const string CannotEditElementOfSetQuantity = "Nie można edytować ilości elementów kompletu. Zarezerwowana suma ilości musi być równa pierwotnej ilości w pozycji.";

        #endregion

        #region Method

        /// <summary>
        /// NotEnoughTowar
        /// </summary>
        public static string NotEnoughProduct(string action, bool sum = false)
        {
            // For action "X": with sum true the result is "Nie można sumarycznie X więcej towaru
            // niż jest dostępne."; with sum false the extra word is left out.
            return "Nie można " + (sum ? "sumarycznie " : "") + action +
                   " więcej towaru niż jest dostępne.";
        }

        #endregion
    }
}
