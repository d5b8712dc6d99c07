namespace Symfonia.MF.Reports.Models
{
    /// <summary>Where the worker is on the material issue screen: the list of materials, or typing the quantity of one.</summary>
    public enum InventoryIssueViewState
    {
        MaterialsMenu,
        EnteringQuantity
    }
}
