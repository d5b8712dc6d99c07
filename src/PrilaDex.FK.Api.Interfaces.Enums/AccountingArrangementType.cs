namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>Kind of accounting arrangement.</summary>
    public enum AccountingArrangementType
    {
        Balance = 0,
        RZiS = 1,
        /// <summary>The same kinds under the names JPK_KR_PD_Service uses.</summary>
        Bilance = Balance,
        RachunekWynikow = RZiS
    }
}
