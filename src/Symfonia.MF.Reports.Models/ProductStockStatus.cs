namespace Symfonia.MF.Reports.Models
{
    /// <summary>The status (DocStatus) of a stock document line of an order: waiting to be sent to the ERP, or posted there.</summary>
    public enum ProductStockStatus
    {
        ProductionInventoryNotExport = StockStatus.awaiting,
        ProductionInventoryConfirmed = StockStatus.inCompany
    }

    /// <summary>The status a line gets once the ERP confirmed its position.</summary>
    public enum DocumentStates
    {
        Done = StockStatus.inCompany
    }

    /// <summary>What a correction of an income document changes (CorrectionType of the line: 0 quantity, as the issue corrections count it).</summary>
    public enum IncomeCorrectionType
    {
        CorrectionQuantity = 0
    }
}
