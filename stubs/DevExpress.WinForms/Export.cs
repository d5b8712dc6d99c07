// Stand-in for DevExpress.Export (export settings) and DevExpress.Export.Xl: a small XLSX writer of sheets,
// rows and cell values (cell formatting is kept on the objects but not written).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
    public enum ClipboardMode { Default, PlainText, Formatted }

    /// <summary>A column of an export: its field and the type of its values.</summary>
    public interface IColumn
    {
        string FieldName { get; }
        Type ColumnType { get; }
    }

    /// <summary>The cell being exported, with its column.</summary>
    public class CustomizeCellEventArgsExtended : DevExpress.XtraPrinting.CustomizeCellEventArgs
    {
        public CustomizeCellEventArgsExtended(IColumn column) { Column = column; ColumnFieldName = column?.FieldName; }
        public IColumn Column { get; }
    }

}

namespace DevExpress.Export.Xl
{
    public enum XlNumberFormat { General, ShortDate, ShortDateTime, ShortTime }

    public enum XlDocumentFormat { Xlsx, Xls, Csv }
    public enum XlFontSchemeStyles { None, Minor, Major }

    public class XlColor
    {
        public int Argb { get; private set; }
        public static XlColor FromArgb(int r, int g, int b) => new XlColor { Argb = (255 << 24) | (r << 16) | (g << 8) | b };
    }

    public class XlFill
    {
        public XlColor ForeColor { get; private set; }
        public static XlFill SolidFill(XlColor color) => new XlFill { ForeColor = color };
    }

    public class XlFont
    {
        public string Name { get; set; }
        public double Size { get; set; } = 11;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public XlColor Color { get; set; }
        public XlFontSchemeStyles SchemeStyle { get; set; }
    }

    public class XlCellFormatting
    {
        public XlFont Font { get; set; }
        public XlFill Fill { get; set; }
        public void CopyFrom(XlCellFormatting other)
        {
            Font = other.Font == null ? null : new XlFont { Name = other.Font.Name, Size = other.Font.Size, Bold = other.Font.Bold, Italic = other.Font.Italic, Color = other.Font.Color, SchemeStyle = other.Font.SchemeStyle };
            Fill = other.Fill; NetFormatString = other.NetFormatString; IsDateTimeFormatString = other.IsDateTimeFormatString; NumberFormat = other.NumberFormat;
        }
        public bool IsDateTimeFormatString { get; set; }
        public string NetFormatString { get; set; }
        public XlNumberFormat NumberFormat { get; set; }
        public static XlCellFormatting FromNetFormat(string netFormat, bool isDateTimeFormat) => new XlCellFormatting { NetFormatString = netFormat, IsDateTimeFormatString = isDateTimeFormat };
    }

    public class XlDocumentColumn
    {
        public XlCellFormatting Formatting { get; set; }
        public void ApplyFormatting(XlCellFormatting formatting) => Formatting = formatting;
    }
}

namespace DevExpress.Export.Xl
{
    public interface IXlExporter { IXlDocument CreateDocument(Stream stream); }
    public interface IXlDocument : IDisposable { IXlSheet CreateSheet(); }
    public interface IXlSheet : IDisposable { string Name { get; set; } IXlColumn CreateColumn(); IXlRow CreateRow(); XlCellRange DataRange { get; } XlCellRange AutoFilterRange { get; set; } }

    public class XlCellRange
    {
        public XlCellRange(string reference) { Reference = reference; }
        public string Reference { get; }
    }
    public interface IXlColumn : IDisposable { int WidthInPixels { get; set; } }
    public interface IXlRow : IDisposable { IXlCell CreateCell(); void ApplyFormatting(XlCellFormatting formatting); }
    public interface IXlCell : IDisposable { object Value { get; set; } void ApplyFormatting(XlCellFormatting formatting); }

    public static class XlExport
    {
        /// <summary>
        /// The format argument is ignored, so Xls and Csv also give an XLSX writer here. The
        /// library's CreateExporter gives an exporter for the format asked for.
        /// </summary>
        public static IXlExporter CreateExporter(XlDocumentFormat format) => new XlsxExporter();

        /// <summary>Writes rows of values as one sheet of an XLSX file.</summary>
        internal static void Write(string path, string sheetName, IEnumerable<object[]> rows)
        {
            using (var stream = File.Create(path))
            using (var doc = CreateExporter(XlDocumentFormat.Xlsx).CreateDocument(stream))
            using (var sheet = doc.CreateSheet())
            {
                if (!string.IsNullOrEmpty(sheetName)) sheet.Name = sheetName;
                foreach (var r in rows) using (var row = sheet.CreateRow()) foreach (var v in r) using (var cell = row.CreateCell()) cell.Value = v;
            }
        }
    }

    /// <summary>Writes sheets of cell values as an XLSX package (inline strings, numbers, booleans, dates as serial numbers).</summary>
    class XlsxExporter : IXlExporter
    {
        public IXlDocument CreateDocument(Stream stream) => new Document(stream);

        class Document : IXlDocument
        {
            readonly Stream stream;
            readonly List<Sheet> sheets = new List<Sheet>();
            public Document(Stream stream) { this.stream = stream; }
            public IXlSheet CreateSheet() { var s = new Sheet { Name = "Sheet" + (sheets.Count + 1) }; sheets.Add(s); return s; }
            public void Dispose()
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    void Put(string name, string xml) { using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml); }
                    const string ns = "http://schemas.openxmlformats.org/";
                    Put("[Content_Types].xml", "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                        + string.Concat(sheets.Select((s, i) => "<Override PartName=\"/xl/worksheets/sheet" + (i + 1) + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>")) + "</Types>");
                    Put("_rels/.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns + "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                    Put("xl/workbook.xml", "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\"><sheets>"
                        + string.Concat(sheets.Select((s, i) => "<sheet name=\"" + SecurityElement.Escape(s.Name.Length > 31 ? s.Name.Substring(0, 31) : s.Name) + "\" sheetId=\"" + (i + 1) + "\" r:id=\"rId" + (i + 1) + "\"/>")) + "</sheets></workbook>");
                    Put("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + ns + "package/2006/relationships\">"
                        + string.Concat(sheets.Select((s, i) => "<Relationship Id=\"rId" + (i + 1) + "\" Type=\"" + ns + "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet" + (i + 1) + ".xml\"/>")) + "</Relationships>");
                    for (var i = 0; i < sheets.Count; i++) Put("xl/worksheets/sheet" + (i + 1) + ".xml", sheets[i].Xml(ns));
                }
            }
        }

        class Sheet : IXlSheet
        {
            readonly List<Column> columns = new List<Column>();
            readonly List<Row> rows = new List<Row>();
            public string Name { get; set; }
            public IXlColumn CreateColumn() { var c = new Column(); columns.Add(c); return c; }
            public IXlRow CreateRow() { var r = new Row(); rows.Add(r); return r; }
            public XlCellRange DataRange => new XlCellRange("A1:" + Reference(Math.Max(1, rows.Select(r => r.Cells.Count).DefaultIfEmpty(1).Max()) - 1) + Math.Max(1, rows.Count));
            public XlCellRange AutoFilterRange { get; set; }
            public void Dispose() { }
            public string Xml(string ns)
            {
                var sb = new StringBuilder("<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\">");
                if (columns.Count > 0) sb.Append("<cols>").Append(string.Concat(columns.Select((c, i) => "<col min=\"" + (i + 1) + "\" max=\"" + (i + 1) + "\" width=\"" + Math.Max(1, c.WidthInPixels / 7) + "\" customWidth=\"1\"/>"))).Append("</cols>");
                sb.Append("<sheetData>");
                for (var r = 0; r < rows.Count; r++)
                {
                    sb.Append("<row r=\"").Append(r + 1).Append("\">");
                    for (var c = 0; c < rows[r].Cells.Count; c++) sb.Append(CellXml(Reference(c) + (r + 1), rows[r].Cells[c].Value));
                    sb.Append("</row>");
                }
                sb.Append("</sheetData>");
                if (AutoFilterRange != null) sb.Append("<autoFilter ref=\"").Append(AutoFilterRange.Reference).Append("\"/>");
                return sb.Append("</worksheet>").ToString();
            }
            static string Reference(int column) { var s = ""; column++; while (column > 0) { var m = (column - 1) % 26; s = (char)('A' + m) + s; column = (column - 1) / 26; } return s; }
            static string CellXml(string at, object v)
            {
                var inv = System.Globalization.CultureInfo.InvariantCulture;
                if (v == null) return "";
                if (v is bool b) return "<c r=\"" + at + "\" t=\"b\"><v>" + (b ? 1 : 0) + "</v></c>";
                if (v is DateTime d) return "<c r=\"" + at + "\"><v>" + d.ToOADate().ToString(inv) + "</v></c>";
                if (v is IConvertible && !(v is string) && !(v is char) && !(v is Enum)) return "<c r=\"" + at + "\"><v>" + Convert.ToDouble(v).ToString(inv) + "</v></c>";
                return "<c r=\"" + at + "\" t=\"inlineStr\"><is><t xml:space=\"preserve\">" + SecurityElement.Escape(Convert.ToString(v)) + "</t></is></c>";
            }
        }

        class Column : IXlColumn { public int WidthInPixels { get; set; } = 64; public void Dispose() { } }
        class Row : IXlRow { public readonly List<Cell> Cells = new List<Cell>(); public XlCellFormatting Formatting { get; private set; } public IXlCell CreateCell() { var c = new Cell(); Cells.Add(c); return c; } public void ApplyFormatting(XlCellFormatting formatting) => Formatting = formatting; public void Dispose() { } }
        class Cell : IXlCell { public object Value { get; set; } public XlCellFormatting Formatting { get; private set; } public void ApplyFormatting(XlCellFormatting formatting) => Formatting = formatting; public void Dispose() { } }
    }
}
