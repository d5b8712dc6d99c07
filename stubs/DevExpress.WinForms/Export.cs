// Stand-in for DevExpress.Export (export settings of grids and reports).
namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
    public enum ClipboardMode { Default, PlainText, Formatted }

    public static class ExportSettings
    {
        public static ExportType DefaultExportType { get; set; }
    }
}

namespace DevExpress.Export.Xl
{
    public enum XlCellAlignment { General }
}
