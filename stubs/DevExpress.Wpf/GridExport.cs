// Stand-in for the export of the DevExpress WPF grid views (DevExpress.Xpf.Grid): writes the visible
// columns and rows of a view to a CSV text or to a one-sheet XLSX workbook.
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataViewBase
    {
        /// <summary>
        /// The export written by this stub holds only the header captions and raw cell values of
        /// the visible columns and rows, with no styles, column widths, summaries or group rows;
        /// the DevExpress grid export also carries the view's cell formatting into the file.
        /// </summary>
        internal object[][] ExportTable(Func<GridColumn, object, object> cell = null)
        {
            var columns = VisibleColumns.ToList();
            var table = new[] { columns.Select(c => (object)Convert.ToString(c.HeaderCaption)).ToArray() }.ToList();
            for (int i = 0; i < (DataControl?.VisibleRowCount ?? 0); i++)
            {
                var h = DataControl.GetRowHandleByVisibleIndex(i);
                table.Add(columns.Select(c => cell == null ? DataControl.GetCellValue(h, c.FieldName) : cell(c, DataControl.GetCellValue(h, c.FieldName))).ToArray());
            }
            return table.ToArray();
        }

        public void ExportToCsv(Stream stream)
        {
            var writer = new StreamWriter(stream, Encoding.UTF8);
            foreach (var row in ExportTable())
                writer.WriteLine(string.Join(";", row.Select(v => "\"" + Convert.ToString(v).Replace("\"", "\"\"") + "\"")));
            writer.Flush();
        }

        public void ExportToCsv(string filePath)
        {
            using (var stream = File.Create(filePath)) ExportToCsv(stream);
        }

        public void ExportToXlsx(string filePath)
        {
            using (var stream = File.Create(filePath)) ExportToXlsx(stream);
        }

        private static bool IsNumber(object v) => v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint
            || v is long || v is ulong || v is float || v is double || v is decimal;

        /// <summary>Numbers are written as numbers, everything else as inline text.</summary>
        public void ExportToXlsx(Stream stream) => ExportToXlsx(stream, ExportTable());

        /// <summary>
        /// The workbook built here has just a workbook part and one sheet part, with no styles
        /// part, so numbers and dates keep no display format; DevExpress writes the grid's formats
        /// along with the values.
        /// </summary>
        private void ExportToXlsx(Stream stream, object[][] table)
        {
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            XNamespace r = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            const string officeDoc = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
            const string worksheet = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";
            string Col(int i) => i < 26 ? ((char)('A' + i)).ToString() : Col(i / 26 - 1) + (char)('A' + i % 26);
            var sheetXml = new XElement(ns + "worksheet", new XElement(ns + "sheetData", table.Select((row, y) => new XElement(ns + "row", new XAttribute("r", y + 1),
                row.Select((v, x) => IsNumber(v)
                    ? new XElement(ns + "c", new XAttribute("r", Col(x) + (y + 1)), new XElement(ns + "v", Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)))
                    : new XElement(ns + "c", new XAttribute("r", Col(x) + (y + 1)), new XAttribute("t", "inlineStr"), new XElement(ns + "is", new XElement(ns + "t", Convert.ToString(v)))))))));
            var bookXml = new XElement(ns + "workbook", new XAttribute(XNamespace.Xmlns + "r", r.NamespaceName),
                new XElement(ns + "sheets", new XElement(ns + "sheet", new XAttribute("name", "Sheet1"), new XAttribute("sheetId", 1), new XAttribute(r + "id", "rId1"))));
            using (var package = Package.Open(stream, FileMode.Create))
            {
                var book = package.CreatePart(new Uri("/xl/workbook.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
                var sheet = package.CreatePart(new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
                package.CreateRelationship(book.Uri, TargetMode.Internal, officeDoc, "rId1");
                book.CreateRelationship(new Uri("worksheets/sheet1.xml", UriKind.Relative), TargetMode.Internal, worksheet, "rId1");
                using (var s = book.GetStream()) bookXml.Save(s);
                using (var s = sheet.GetStream()) sheetXml.Save(s);
            }
        }
    }
}
