namespace Symfonia.MF.Reports.Models.Settings
{
    /// <summary>How a worker's operations are listed (panel setting UserOperationsViewType: Cards, Grid).</summary>
    public enum UserOperationsViewType
    {
        IconView,
        Cards,
        Grid
    }
}
