namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// What a card index hands out as raw data (to the clipboard ...): the columns with their headers
    /// and formats, the filter and the sort.
    /// </summary>
    public class RawDataUseParameters
    {
        public string Where { get; set; }

        public string[] Columns { get; set; }

        public string[] ColumnHeaders { get; set; }

        public string[] ColumnFormats { get; set; }

        public string[] ColumnsToSort { get; set; }

        public bool[] ColumnsSortedDescending { get; set; }

        /// <summary>Write 0 instead of an empty value for a missing number.</summary>
        public bool UseExportDefaultNumericValueInsteadOfNull { get; set; }
    }
}
