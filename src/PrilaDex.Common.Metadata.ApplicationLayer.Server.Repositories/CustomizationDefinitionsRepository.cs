using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// A plain stand-in for the store of the programmatic customizations' definitions in the company database
    /// (written by the customization designer): no file of the first commit names its table or procedure, so
    /// each request says so.
    /// </summary>
    public class CustomizationDefinitionsRepository : ICustomizationDefinitionsRepository
    {
        public IList<CustomizationDefinition> GetCustomizationDefinitions(string dataXPath, bool onlyActive)
        {
            throw new NotSupportedException($"Definicje kastomizacji ({dataXPath}) bazy firmy nie są tu opisane: nie ma ich magazynu w tym programie.");
        }
    }
}
