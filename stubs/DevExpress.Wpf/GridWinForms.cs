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
        public void ExportToXlsx(Stream stream, XlsxExportOptions options) => ExportToXlsx(stream);
        public void ExportToXlsx(string filePath, XlsxExportOptions options) => ExportToXlsx(filePath);

        /// <summary>Writes the visible rows as text separated by the options' separator, in their encoding.</summary>
        public void ExportToCsv(Stream stream, CsvExportOptions options)
        {
            var writer = new StreamWriter(stream, options.Encoding);
            foreach (var row in ExportTable())
                writer.WriteLine(string.Join(options.Separator, row.Select(v => "\"" + System.Convert.ToString(v).Replace("\"", "\"\"") + "\"")));
            writer.Flush();
        }
    }
}
