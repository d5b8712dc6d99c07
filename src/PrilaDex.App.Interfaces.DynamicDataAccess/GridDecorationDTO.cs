namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// A decoration of grid cells: cells of the rows whose field <see cref="FieldName"/> holds
    /// <see cref="Value"/> are shown with the given colours and font. Row decorations apply to every
    /// column of the grid, column decorations only to their column.
    /// </summary>
    public class GridDecorationDTO
    {
        public string FieldName { get; set; }

        /// <summary>The value compared with the row's field (as text, invariant culture); null matches an empty field.</summary>
        public object Value { get; set; }

        /// <summary>A colour name or #ARGB text, as in XAML; null keeps the default.</summary>
        public string Foreground { get; set; }

        public string Background { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }
    }
}
