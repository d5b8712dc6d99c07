/*
 * String keys naming product operations such as reservation and stock checks, plus three static
 * settings (MaxLevelsInSet, ChangeSalePrice, ChangeBuyPrice).
 */
namespace PrilaDex.Handel.ApplicationLayer.Products.Consts
{
    public static class ProductOperations
    {
        public const string ReservationCheck = "ReservationCheck";
        public const string StockCheck = "StockCheck";
        public const string AcceptCalculatedPrice = "AcceptCalculatedPrice";
        public const string ValidationAllMessage = "ValidationAllMessage";

        //operacja do otworzenia szczegółów w oknie
        public const string ShowDetails = "ShowDetails";

        public const string OpenPriceHistory = "OpenPriceHistory";

        /// <summary>
        /// Unlike the constants above, these three are mutable static fields, so any assignment
        /// changes the value for every reader in the process.
        /// </summary>
        public static int MaxLevelsInSet = 5;
        public static bool ChangeSalePrice = false;
        public static bool ChangeBuyPrice = false;
    }
}
