using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// The custom fields of a form: the dimensions of the classification whose guid its data metadata names
    /// (as MetadataDTOWrapper reads them for a DTO); none for an id that is not a guid.
    /// </summary>
    public class CustomFieldsService : ICustomFieldsService
    {
        public List<CustomFieldDefinition> GetCustomFieldsDefinitions(string customFieldsDefinitionId)
        {
            if (!Guid.TryParse(customFieldsDefinitionId, out var clasificationGuid))
                return new List<CustomFieldDefinition>();
            CResult.Verify(FClasifications.GetClasification(new CIdentifier(clasificationGuid), out IClasification clasification));
            return (clasification?.ClasificationDef?.ClasificationDimensions ?? new List<IClasificationDimension>())
                .Select(d => new CustomFieldDefinition { Id = d.Id?.IntId ?? 0, Symbol = d.Symbol })
                .ToList();
        }
    }
}
