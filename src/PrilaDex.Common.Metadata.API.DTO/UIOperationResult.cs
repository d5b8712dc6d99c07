using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>The answer to a UI metadata request: the new UI metadata (null when unchanged).</summary>
    public class UIOperationResult : OperationResult
    {
        public UIOperationResult(ExecuteUIOperationArgs args)
            : base(args)
        {
        }

        public UIOperationResult(ExecuteUIOperationArgs args, string uiMetadata)
            : base(args)
        {
            UIMetadata = uiMetadata;
        }

        public UIOperationResult(ExecuteUIOperationArgs args, object resultData, Dictionary<string, object> resultParams)
            : base(args, resultData, resultParams)
        {
        }

        public string UIMetadata { get; set; }

        /// <summary>The item the form moves the focus to, when one is named.</summary>
        public XPath FocusedUiItemXPath { get; set; }
    }
}
