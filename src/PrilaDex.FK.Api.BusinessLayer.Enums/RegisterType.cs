namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Kind of VAT register.</summary>
    public enum RegisterType
    {
        Sales = 0,
        Purchase = 1
    }
}
