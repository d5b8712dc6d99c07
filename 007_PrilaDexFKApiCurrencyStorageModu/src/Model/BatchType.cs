/*
 * Kinds of batch: delivery, release and correction.
 */
namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    public enum BatchType
    {
        Delivery,
        Release,
        Correction             // korekta
    }
}
