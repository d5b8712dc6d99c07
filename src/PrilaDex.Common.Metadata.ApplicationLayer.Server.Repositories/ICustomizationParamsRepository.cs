using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories
{
    /// <summary>Reads the company's customization switches (design mode, debugging of customization code).</summary>
    public interface ICustomizationParamsRepository
    {
        /// <summary>The stored switches, or null when none are stored.</summary>
        CustomizationParams GetCustomizationParams();
    }
}
