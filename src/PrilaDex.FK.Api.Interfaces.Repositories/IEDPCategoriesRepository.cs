using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>The EDP categories dictionary.</summary>
    public interface IEDPCategoriesRepository
    {
        /// <summary>The category stored under the dictionary value.</summary>
        EDPCategory ReadEDPCategoryFromValue(int categoryId);
        /// <summary>The declaration kind (e.g. "CIT-8") the category's entries go to.</summary>
        string ReadDeclarationTypeCategory(int categoryId);
    }
}
