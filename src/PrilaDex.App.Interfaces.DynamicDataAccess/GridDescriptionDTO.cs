namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// The description of a dynamic grid: the table it reads and its columns.
    /// </summary>
    public class GridDescriptionDTO
    {
        public string TableName { get; set; }

        public IColumnDynamicPropertyData[] ColumnDescriptions { get; set; } = new IColumnDynamicPropertyData[0];
    }
}
