namespace PrilaDex.Reports.Services.Interfaces.Views
{
    /// <summary>
    /// Interface for managing views and pagination properties.
    /// </summary>
    public interface IViewManager
    {
        /// <summary>
        /// Gets or sets the width of the BOM item container.
        /// </summary>
        /// <value>
        /// The width of the BOM item source.
        /// </value>
        double BomItemsSourceWidth { get; set; }

        /// <summary>
        /// Gets or sets the number of items to display per page.
        /// </summary>
        /// <value>
        /// The number that represents how many BOM items to display on each page.
        /// </value>
        int ItemsPerPage { get; set; }

        /// <summary>
        /// Gets or sets the width of a BOM item.
        /// </summary>
        /// <value>
        /// The width of the BOM item.
        /// </value>
        double BomItemWidth { get; set; }

        /// <summary>
        /// Gets or sets the number of columns in the pagination grid.
        /// </summary>
        /// <value>
        /// The number of columns to display in the pagination grid layout.
        /// </value>
        int Columns { get; set; }

        /// <summary>
        /// Gets or sets the number of rows in the pagination grid.
        /// </summary>
        /// <value>
        /// The number of rows to display in the pagination grid layout.
        /// </value>
        int Rows { get; set; }
    }
}
