using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>A request for the UI metadata of a form: the current UI metadata (null for a new form) and the field that changed.</summary>
    public class ExecuteUIOperationArgs : ExecuteOperationArgs
    {
        public ExecuteUIOperationArgs()
        {
        }

        public ExecuteUIOperationArgs(string dataXPath, string operationName, string uiMetadata, object data, string changedFieldName, IDictionary<string, object> operationParams)
            : base(dataXPath, operationName, data, operationParams)
        {
            UIMetadata = uiMetadata;
            ChangedFieldName = changedFieldName;
        }

        public string UIMetadata { get; set; }

        public string ChangedFieldName { get; set; }
    }
}
