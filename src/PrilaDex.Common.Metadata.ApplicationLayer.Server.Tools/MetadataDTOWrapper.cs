using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>The base of the DTO wrappers that stand for an element of the form data with fields of its own.</summary>
    public abstract class MetadataDTOWrapper : TypeWrapper
    {
        /// <summary>True when no error message was raised on this DTO or its fields.</summary>
        public abstract bool Validate();

        public abstract OperationResult ExecuteOperation(string operationName, ExecuteOperationArgs operationArgs);
    }
}
