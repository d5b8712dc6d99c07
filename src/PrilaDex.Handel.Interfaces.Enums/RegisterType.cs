namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>VAT register of a document; Unknown (0) is what a document without a register reports.</summary>
    public enum RegisterType
    {
        Unknown = 0
    }
}
