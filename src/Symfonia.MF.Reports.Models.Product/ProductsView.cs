namespace Symfonia.MF.Reports.Models.Product
{
    /// <summary>A product with its register unit and the additional units (with their converters) it is counted in.</summary>
    public class ProductsView
    {
        public string UoM { get; set; }

        public string UoMDef { get; set; }

        public string UoMAdd1 { get; set; }

        public string UoMAdd2 { get; set; }

        public decimal UoMDefConverter { get; set; }

        public decimal UoMAdd1Converter { get; set; }

        public decimal UoMAdd2Converter { get; set; }
    }

    /// <summary>The unit a quantity is counted in, as the recipe stores it (0 is the register unit).</summary>
    public enum UoMDefaultSelected
    {
        UoMDef4 = 0,
        UoMDef1 = 1,
        UoMDef2 = 2,
        UoMDef3 = 3
    }
}
