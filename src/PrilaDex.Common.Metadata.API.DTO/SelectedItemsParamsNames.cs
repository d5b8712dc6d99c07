namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names of the operation parameters of a list's rows.</summary>
    public static class SelectedItemsParamsNames
    {
        /// <summary>The ids of the selected rows (List&lt;int&gt;).</summary>
        public const string SelectedItems = DataOperation.SelectedItems;
    }
}
