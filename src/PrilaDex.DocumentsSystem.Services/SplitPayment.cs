namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// A contractor's split payment setting, kept as an Int16 extended attribute of the contractor
    /// (ContractorService.SplitPaymentAttrName); without the attribute it is Disabled.
    /// </summary>
    public enum SplitPayment : short
    {
        Disabled = 0,
        Enabled = 1
    }
}
