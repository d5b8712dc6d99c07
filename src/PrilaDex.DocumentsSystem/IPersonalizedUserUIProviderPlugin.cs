using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// The UI side of managing the documents system's users: adding one, changing the current
    /// user's password and the questions asked before deleting, blocking or unblocking users.
    /// </summary>
    public interface IPersonalizedUserUIProviderPlugin
    {
        IResult ProvideAddNewUserData();
        IResult ChangeCurrentUserPassword();
        IResult ConfirmDeleteUser(bool multiple, out bool confirm);
        IResult ConfirmBlockUser(bool multiple, out bool confirm);
        IResult ConfirmUnblockUser(bool multiple, out bool confirm);
    }
}
