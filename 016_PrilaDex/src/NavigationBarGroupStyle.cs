/*
 * How a navigation bar group shows its content: as an element list, as groups, or as a custom
 * control.
 */
namespace PrilaDex
{
    public enum NavigationBarGroupStyle
    {
        ElementsList,
        ElementsGroups,
        Custom
    }
}
