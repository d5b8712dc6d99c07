namespace Symfonia.MF.Reports.Models
{
    /// <summary>The status of a stock document line, as the ERP stores it.</summary>
    public enum StockStatus
    {
        awaiting = 0,
        /// <summary>Issued: the goods are in the warehouse.</summary>
        inCompany = 10,
        /// <summary>In the buffer, not yet issued.</summary>
        PreReceept = 100
    }
}
