using System;
using System.Windows.Data;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// The description of a column of a dynamic grid: the field it shows, its header, format,
    /// converters, width, order and the grid options of the column.
    /// </summary>
    public interface IColumnDynamicPropertyData
    {
        string FieldName { get; }

        Type FieldType { get; }

        string HeaderText { get; }

        object HeaderTooltip { get; }

        string FormatString { get; }

        /// <summary>"Left", "Right", "Center" or null for the default.</summary>
        string HorizontalAlignment { get; }

        string ColumnCellTemplate { get; }

        IValueConverter HeaderConverter { get; }

        IValueConverter ContentConverter { get; }

        double? Width { get; }

        int? SortIndex { get; }

        bool? SortDesc { get; }

        string SortFieldName { get; }

        bool IsVisible { get; }

        bool ReadOnly { get; }

        bool FixedColumn { get; }

        bool FixedWidth { get; }

        bool ShowInColumnChooser { get; }

        bool UseTextFilterMode { get; }

        bool? IncludeInSerachPanel { get; }

        /// <summary>Decorations of this column's cells, applied after the grid's row decorations.</summary>
        System.Collections.Generic.IEnumerable<GridDecorationDTO> ColumnDecorations { get; }
    }

    /// <summary>
    /// A column description set by its properties.
    /// </summary>
    public class ColumnDescription : IColumnDynamicPropertyData
    {
        public string FieldName { get; set; }

        public Type FieldType { get; set; }

        public string HeaderText { get; set; }

        public object HeaderTooltip { get; set; }

        public string FormatString { get; set; }

        public string HorizontalAlignment { get; set; }

        public string ColumnCellTemplate { get; set; }

        public IValueConverter HeaderConverter { get; set; }

        public IValueConverter ContentConverter { get; set; }

        public double? Width { get; set; }

        public int? SortIndex { get; set; }

        public bool? SortDesc { get; set; }

        public string SortFieldName { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool ReadOnly { get; set; } = true;

        public bool FixedColumn { get; set; }

        public bool FixedWidth { get; set; }

        public bool ShowInColumnChooser { get; set; } = true;

        public bool UseTextFilterMode { get; set; }

        public bool? IncludeInSerachPanel { get; set; }

        public System.Collections.Generic.IEnumerable<GridDecorationDTO> ColumnDecorations { get; set; }
    }
}
