using DevExpress.XtraReports.UI;

namespace Manufacturing.UIBase
{
    /// <summary>
    /// Built-in layout of the worker's identifier ("Pracownik" printout group): per worker (a
    /// ProductionWorker row) the code, the name and the numeric identifier the terminal logs in with.
    /// </summary>
    public class PrintoutWorker : XtraReport
    {
        public PrintoutWorker()
        {
            DisplayName = "Identyfikator pracownika";
            var detail = new DetailBand { HeightF = 120F };
            float top = 0F;
            foreach (var field in new[] { "[Code]", "[Name]", "[ReportPasswordEncode]" })
            {
                var label = new XRLabel { LocationFloat = new DevExpress.Utils.PointFloat(0F, top), WidthF = 600F, HeightF = 30F };
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", field));
                detail.Controls.Add(label);
                top += 35F;
            }
            Bands.Add(detail);
        }
    }

    /// <summary>The identifiers of several workers (the workers dictionary's "Drukuj"): the same layout, one worker after another.</summary>
    public class PrintoutWorkerList : PrintoutWorker
    {
        public PrintoutWorkerList()
        {
            DisplayName = "Identyfikatory pracowników";
        }
    }
}
