/*
 * Shows a customization form for a type and a definition snapshot, and updates, cancels or checks
 * use of that snapshot.
 */
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Views
{
    public interface ICustomizationViewer
    {
        object ShowCustomizationForm(CustomizationType customizationType, object definitionSnapshot);
        void UpdateDefinition(object definitionSnapshot);
        void CancelDefinition(object definitionSnapshot);
        void CanUseDefinition(CustomizationType customizationType, object definitionSnapshot);
    }
}
