/*
 * Lists the kinds of correction: quantity, price, or both together.
 */
namespace PrilaDex.Manufacturing.Integration.Model.Enums
{
    public enum CorrectionType
    {
        Quantity,
        Price,
        QuantityAndPrice
    }
}
