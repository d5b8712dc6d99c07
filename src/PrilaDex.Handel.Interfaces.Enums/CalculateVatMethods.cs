namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>
    /// VAT calculation method of a trade document (CalculateVatMethod). A new document takes 1 when the
    /// VAT work parameter says the VAT is calculated from the document total.
    /// </summary>
    public enum CalculateVatMethods
    {
        Summative = 1
    }
}
