using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Reads the stored customization definitions of a customizable area.</summary>
    public interface ICustomizationDefinitionsRepository
    {
        /// <summary>The definitions of the area named by its data XPath; only the active ones when <paramref name="onlyActive"/>.</summary>
        IList<CustomizationDefinition> GetCustomizationDefinitions(string dataXPath, bool onlyActive);
    }
}
