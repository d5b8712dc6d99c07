using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A form DTO or a part of one: a set of named fields.</summary>
    public interface IComplexTypeWrapper : IMetadataDTOWrapper
    {
        IMetadataDTOFactory MetadataDTOFactory { get; set; }

        IMetadataDTOWrapper GetField(string name);

        /// <summary>The field at the path (absolute, or relative to this DTO), or null.</summary>
        IMetadataDTOWrapper GetFieldByPath(string xPath);

        bool Validate();

        bool IsValid();

        /// <summary>Reads the record of the given id through the Read operation of the form.</summary>
        OperationResult Read(int id, Dictionary<string, object> operationParams = null);

        OperationResult ExecuteOperation(string operationName, ExecuteOperationArgs operationArgs);

        /// <summary>Runs the operation on this DTO's data, takes the data it gives back and reports the changed fields in ChangedData.</summary>
        OperationResult ExecuteOperationAndApplyData(ExecuteOperationArgs operationArgs);
    }
}
