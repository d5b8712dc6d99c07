namespace Symfonia.MF.Reports.Models
{
    /// <summary>A material of a production order's bill of materials.</summary>
    public class BomItem
    {
        public int ID { get; set; }
    }
}
