using DevExpress.XtraReports.UI;

namespace PrilaDex.Manufacturing.UI.Printouts
{
    /// <summary>
    /// The empty layout a printout template of a group with no built-in layout starts from: a page
    /// header with the template's title and an empty detail band for the designer.
    /// </summary>
    public class DefaultReport : XtraReport
    {
        public DefaultReport()
        {
            DisplayName = "Wydruk";
            var header = new PageHeaderBand { HeightF = 40F };
            header.Controls.Add(new XRLabel { Text = "Wydruk", WidthF = 600F, HeightF = 30F });
            Bands.Add(header);
            Bands.Add(new DetailBand { HeightF = 50F });
        }
    }
}
