using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Reads and saves a record as a form DTO outside a form.</summary>
    public interface IMetadataDTOGenericService
    {
        /// <summary>Reads the record of the id into a new DTO of its data name.</summary>
        OperationResult Read<T>(out T dto, int id, Dictionary<string, object> operationParams = null) where T : ComplexTypeWrapper, new();

        /// <summary>Saves the DTO; without validate through the UpdateWithoutValidation operation.</summary>
        OperationResult Update<T>(T dto, Dictionary<string, object> operationParams, bool validate) where T : ComplexTypeWrapper, new();
    }
}
