namespace Symfonia.MF.Reports.Models.Site
{
    /// <summary>A warehouse the terminal issues from or takes in to.</summary>
    public class Site
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>Whether the warehouse is the one chosen on the screen.</summary>
        public bool IsSelected { get; set; }

        /// <summary>The ERP's warehouse (HM.KH) the site stands for.</summary>
        public int? ExtSiteID { get; set; }

        /// <summary>The ERP's warehouse the site stands for.</summary>
        public Entities.ErpWarehouse KH { get; set; }
    }
}
