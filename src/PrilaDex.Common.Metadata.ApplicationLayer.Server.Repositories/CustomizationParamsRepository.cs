using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>
    /// A plain stand-in for the store of the company's customization switches and the designer that sets
    /// them (neither is in the first commit): none are stored here, so there is no design mode and no
    /// debugging of customization code.
    /// </summary>
    public class CustomizationParamsRepository : ICustomizationParamsRepository
    {
        public CustomizationParams GetCustomizationParams()
        {
            return null;
        }
    }
}
