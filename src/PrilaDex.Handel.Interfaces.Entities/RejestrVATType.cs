namespace PrilaDex.Handel.Interfaces.Entities
{
    /// <summary>
    /// VAT register ids of a document line with a meaning of their own: 0 is no register chosen (the services
    /// treat a register of 0 as none, e.g. when no register could be found for a rate).
    /// </summary>
    public static class RejestrVATType
    {
        public const int Unknown = 0;
    }
}
