using PrilaDex.Common.Metadata.API.DTO;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// The company's customization switches (design mode, debugging of customization code), which the customization
    /// designer (not in the first commit) sets: a value of the company database's configuration (FConfigDB) under the
    /// key "CustomizationParams"; none when none is stored.
    /// </summary>
    public class CustomizationParamsRepository : ICustomizationParamsRepository
    {
        public CustomizationParams GetCustomizationParams()
        {
            CResult.Verify(FConfigDB.LoadData(nameof(CustomizationParams), out object value));
            return value as CustomizationParams;
        }
    }
}
