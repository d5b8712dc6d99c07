/*
 * Supplies the module's menu parent and group names, a marker permission key, and permission
 * checks for the module and for group operations.
 */
namespace PrilaDex.Common.Business.Interfaces.ContactPersons
{
    public interface IContactPersonsOptions
    {
        string ContactPersonMenuItemParentName { get; }

        string ContactManagerGroupName { get; }

        string ChangeMarkerPermission {  get; }

        bool HasModulePermission();

        bool HasPermission(string permission);

        bool CanExecuteGroupOperations( );
    }
}
