using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces.Entities
{
    /// <summary>The users' import schemes, kept in the company database.</summary>
    public interface ICommonImportSchemesRepository
    {
        /// <summary>The user's schemes of the kind, by name.</summary>
        IList<CommonImportSchemes> GetAllImportScheme(int userId, short schemeType);

        /// <summary>The user's scheme of the kind with the name; null when there is none.</summary>
        CommonImportSchemes LoadImportScheme(int userId, short schemeType, string schemeName);

        /// <summary>Saves the scheme under its name, replacing the user's scheme of that kind and name.</summary>
        void SaveImportScheme(CommonImportSchemes importScheme);

        void DeleteScheme(int userId, short schemeType, string schemeName);
    }
}
