namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The product line that the program runs as.
    /// </summary>
    public enum ProductLineType
    {
        Unknown,
        FKF,
        FKPRO,
        Payroll,
    }
}
