/*
 * Thin service over DTOs. Read creates a DTO through the factory and has it load itself by id;
 * Update asks the passed DTO to save itself. Results come straight from the DTO's own Read and
 * Update.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Reads and saves DTOs made by the DTO factory, through the engine's Read and Update of their data names.</summary>
    public class MetadataDTOGenericService : IMetadataDTOGenericService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public MetadataDTOGenericService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult Read<T>(out T dto, int id, Dictionary<string, object> operationParams = null) where T : ComplexTypeWrapper, new()
        {
            // The cast picks the factory overload that takes a string name. The DTO is assigned
            // before Read, so the caller gets it even when the read reports a failure.
            dto = metadataDTOFactory.Create<T>((string)null);
            return dto.Read(id, operationParams);
        }

        public OperationResult Update<T>(T dto, Dictionary<string, object> operationParams, bool validate) where T : ComplexTypeWrapper, new()
        {
            // The DTO is used as given, without going through the factory.
            return dto.Update(operationParams, validate);
        }
    }
}
