namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names of the operation parameters that the document operations pass on and read.</summary>
    public static class CommonOperationArgsParams
    {
        /// <summary>The indexes of the selected rows (IEnumerable&lt;int&gt;).</summary>
        public const string SelectedItemsObjIdsParam = DataOperation.SelectedItems;

        /// <summary>The indexes of the rows to recalculate (List&lt;int&gt;).</summary>
        public const string ItemsForCalculateObjIdsParam = "ItemsForCalculate";

        public const string DocumentBaseTypeIdParam = "DocumentBaseType";

        public const string DocumentTypeIdParam = "DocumentTypeId";

        public const string RegistryIdParam = "RegistryId";

        /// <summary>The ExecuteEventOperationParams of an operation raised by a field's event.</summary>
        public const string EventParamsParam = OperationConstants.Params.EventParams;

        /// <summary>Set when the record is already saved, so the operation does not update it first.</summary>
        public const string IsRecordUpToDate = "IsRecordUpToDate";
    }
}
