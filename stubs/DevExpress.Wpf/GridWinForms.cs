// Stand-in members of the DevExpress WPF grid that use types shared with the WinForms suite (the
// DevExpress WinForms stand-in): three-state options, validation error kinds and export options.
using System.IO;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Grid
{
    public partial class ColumnBase
    {
        public DefaultBoolean AllowSearchPanel { get; set; } = DefaultBoolean.Default;
    }

    public partial class TableView
    {
        public DefaultBoolean AllowDeleteRow { get; set; } = DefaultBoolean.Default;
    }

    public partial class GridCellValidationEventArgs
    {
        public DevExpress.XtraEditors.DXErrorProvider.ErrorType ErrorType { get; set; }
    }

    public abstract partial class DataViewBase
    {
        /// <summary>With XlsxExportOptionsEx each data cell is offered to its CustomizeCell handlers first, which may put another value.</summary>
        public void ExportToXlsx(Stream stream, XlsxExportOptions options)
        {
            if (!(options is XlsxExportOptionsEx ex))
            {
                ExportToXlsx(stream);
                return;
            }
            ExportToXlsx(stream, ExportTable((column, value) =>
            {
                var e = new DevExpress.Export.CustomizeCellEventArgsExtended(new ExportColumn(column)) { Value = value };
                ex.RaiseCustomizeCell(e);
                return e.Value;
            }));
        }

        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            using (var stream = File.Create(filePath)) ExportToXlsx(stream, options);
        }

        private sealed class ExportColumn : DevExpress.Export.IColumn
        {
            public ExportColumn(GridColumn column) { FieldName = column.FieldName; ColumnType = column.FieldType; }
            public string FieldName { get; }
            public System.Type ColumnType { get; }
        }

        // Quoted (inner quotes doubled); with QuoteStringsWithSeparators only a value holding the separator or a quote.
        private static string Csv(string v, CsvExportOptions options) =>
            options is CsvExportOptionsEx ex && ex.QuoteStringsWithSeparators && !v.Contains(options.Separator) && !v.Contains("\"")
                ? v : "\"" + v.Replace("\"", "\"\"") + "\"";

        /// <summary>Writes the visible rows as text separated by the options' separator, in their encoding.</summary>
        public void ExportToCsv(Stream stream, CsvExportOptions options)
        {
            var writer = new StreamWriter(stream, options.Encoding);
            foreach (var row in ExportTable())
                writer.WriteLine(string.Join(options.Separator, row.Select(v => Csv(System.Convert.ToString(v), options))));
            writer.Flush();
        }
    }
}
