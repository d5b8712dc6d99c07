/*
 * Holds one public static int, assignable at runtime since it is not const.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    public class Documents
    {
        public static int CustomSellingPriceTypeId = 5;
    }
}
