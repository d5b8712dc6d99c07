/*
 * Returns the styling definition for a given kind of application element.
 */
namespace PrilaDex
{
    public interface IControlPresentation
    {
        IControlPresentationDefinition GetDefinition(SpecificAppElementKind elementKind);
    }
}
