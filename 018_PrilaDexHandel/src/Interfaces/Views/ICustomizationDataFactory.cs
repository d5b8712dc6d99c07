/*
 * Factory that returns the customization definition data for a given customization type.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    public interface ICustomizationDataFactory
    {
        ICustomizationData GetDefinitionData(CustomizationType customizationType);
    }
}
