namespace PrilaDex.Handel.BusinessLayer.Metadata.Enums
{
    /// <summary>
    /// The stored values of the metadata product's SaleMethod column (a short), in the order of
    /// <see cref="PrilaDex.Handel.BusinessLayer.Enums.ProductSaleMethod"/>, which the position details cast it to.
    /// </summary>
    public static class SaleMethod
    {
        public const short FIFO = (short)PrilaDex.Handel.BusinessLayer.Enums.ProductSaleMethod.FIFO;
        public const short LIFO = (short)PrilaDex.Handel.BusinessLayer.Enums.ProductSaleMethod.LIFO;
        public const short ByDeliveryDate = (short)PrilaDex.Handel.BusinessLayer.Enums.ProductSaleMethod.ByDeliveryDate;
    }
}
