namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// A declared parameter of a repository procedure: where its value comes from (FieldName, in the
    /// operation parameters when FromOperationParams, else in the form data) and how it is passed.
    /// </summary>
    public class OperationParam
    {
        public OperationParam(string tag, int position, string paramName, string fieldName, bool fromOperationParams = false, string paramType = null)
        {
            Tag = tag;
            Position = position;
            ParamName = paramName;
            FieldName = fieldName;
            FromOperationParams = fromOperationParams;
            ParamType = paramType;
        }

        public string Tag { get; }

        public int Position { get; }

        public string ParamName { get; }

        public string FieldName { get; }

        public bool FromOperationParams { get; }

        /// <summary>The type the parameter is passed as (e.g. "String"), when given.</summary>
        public string ParamType { get; }
    }
}
