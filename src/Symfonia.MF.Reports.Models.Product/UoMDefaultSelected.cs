namespace Symfonia.MF.Reports.Models.Product
{
    /// <summary>The unit a quantity is counted in, as the recipe stores it (0 is the register unit).</summary>
    public enum UoMDefaultSelected
    {
        UoMDef4 = 0,
        UoMDef1 = 1,
        UoMDef2 = 2,
        UoMDef3 = 3
    }
}
