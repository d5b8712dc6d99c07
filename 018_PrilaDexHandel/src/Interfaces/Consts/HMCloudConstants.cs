/*
 * Two root element names as consts, copied into callers at compile time.
 */
namespace PrilaDex.Handel.Interfaces.Consts
{
    public  class HMCloudConstants
    {
        public const string TradeSodDocumentRootName = "SodDocument";
        public const string TradeKSeFDocumentRootName = "KSeFDocument";
    }
}
