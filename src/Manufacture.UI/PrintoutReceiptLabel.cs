using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;

namespace Manufacture.UI
{
    /// <summary>
    /// Default layout of a technology card label ("Etykieta karta"), used until a layout of the group
    /// is kept in the database: the card's code, name and item with the item's code as a bar code.
    /// </summary>
    public class PrintoutReceiptLabel : XtraReport
    {
        public PrintoutReceiptLabel()
        {
            var detail = new DetailBand { Name = "Detail", HeightF = 250f };
            float top = 10f;
            foreach (var field in new[] { "ReceiptCode", "ReceiptName", "Item.ItemCode", "Item.ItemName", "UoM" })
            {
                var label = new XRLabel { Name = "xrLabel" + field.Replace(".", ""), LocationFloat = new PointFloat(10f, top), SizeF = new SizeF(600f, 28f) };
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + field + "]"));
                detail.Controls.Add(label);
                top += 30f;
            }
            var barCode = new XRBarCode { Name = "xrBarCodeItemCode", LocationFloat = new PointFloat(10f, top), SizeF = new SizeF(400f, 80f), Symbology = new Code128Generator() };
            barCode.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[Item.ItemCode]"));
            detail.Controls.Add(barCode);
            Bands.Add(detail);
        }
    }
}
