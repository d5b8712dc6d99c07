namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Gate of the Contact Manager module: the module licence and the user's operation rights.
    /// </summary>
    public interface IModulePermissionManager
    {
        bool HasModulePermission();

        bool HasOperationPermission(string permissionCode);
    }
}
