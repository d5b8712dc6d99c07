/*
 * Where a menu item goes: first, last or the default position.
 */
namespace PrilaDex
{
    public enum MenuItemInsertOrder
    {
        First,
        Last,
        Default
    }
}
