using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;

namespace Manufacture.UI
{
    /// <summary>
    /// Default layout of a product label ("Etykieta", "Etykieta zbiorcza"), used until a layout of the
    /// group is kept in the database: one label a row of the label data (IProductLabelData) with the
    /// item, the order, the quantity, the delivery and the bar code.
    /// </summary>
    public class PrintoutLabel : XtraReport
    {
        public PrintoutLabel()
        {
            var detail = new DetailBand { Name = "Detail", HeightF = 300f };
            float top = 10f;
            foreach (var field in new[] { "NazwaTowaru", "KodTowaru", "Zlecenie", "Ilosc", "NazwaDostawy", "DataDokumentu" })
            {
                var label = new XRLabel { Name = "xrLabel" + field, LocationFloat = new PointFloat(10f, top), SizeF = new SizeF(600f, 28f) };
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + field + "]"));
                detail.Controls.Add(label);
                top += 30f;
            }
            var barCode = new XRBarCode { Name = "xrBarCodeKodPaskowy", LocationFloat = new PointFloat(10f, top), SizeF = new SizeF(400f, 80f), Symbology = new Code128Generator() };
            barCode.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[KodPaskowy]"));
            detail.Controls.Add(barCode);
            Bands.Add(detail);
        }
    }
}
