/*
 * Four user-list actions share one pattern: Enabled is a fresh FRoles.HasAdminRole() check, and
 * _Perform hands off to PersonalizedUsersWizardService and returns its IResult. The base class
 * sets what each _Perform receives: adding gets no elements, deleting and blocking get the
 * selected list, and resetting a password gets one element. Adding and deleting implement
 * IListedDetailedElementTypeAction, while blocking and resetting implement
 * IListedDetailedElementAction.
 */
using System.Collections.Generic;
using PrilaDex.DocumentsSystem.Services.Facades;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex.DocumentsSystem.Services.ListedTypes.LorvomexAdministrationUser
{
    // The actions the users list type offers besides those its T4 file holds: each runs the personalized users
    // wizard for the selection, for administrators only (like the unblocking action).

    /// <summary>Adds a user.</summary>
    internal class LorvomexAdministrationUserAddNewAction : BaseAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementTypeAction
    {
        public string Name => "Dodaj użytkownika";
        public string ButtonName => "Dodaj";
        public System.Drawing.Image ButtonImage => null;
        /// <summary>
        /// Mirrors ButtonImage, so both images stay null for every action here.
        /// </summary>
        public System.Drawing.Image ContextMenuImage => ButtonImage;
        /// <summary>
        /// Evaluated anew on each read, so the role check runs every time Enabled is queried, not
        /// once at creation.
        /// </summary>
        public override bool Enabled => FRoles.HasAdminRole().Success;

        /// <summary>
        /// The wizard is called with no arguments, whatever rows are selected.
        /// </summary>
        protected override IResult _Perform() => PersonalizedUsersWizardService.AddUserWizard();
    }

    /// <summary>Deletes the selected users.</summary>
    internal class LorvomexAdministrationUserDeleteAction : BaseNotAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementTypeAction
    {
        public string Name => "Usuń użytkownika";
        public string ButtonName => "Usuń";
        public System.Drawing.Image ButtonImage => null;
        public System.Drawing.Image ContextMenuImage => ButtonImage;
        public override bool Enabled => FRoles.HasAdminRole().Success;

        protected override IResult _Perform(List<LorvomexAdministrationUserElement> elements) => PersonalizedUsersWizardService.DeleteUserWizard(elements);
    }

    /// <summary>Blocks the selected users.</summary>
    internal class LorvomexAdministrationUserBlockAction : BaseNotAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementAction
    {
        public string Name => "Zablokuj";
        public string ButtonName => "Zablokuj";
        public System.Drawing.Image ButtonImage => null;
        public System.Drawing.Image ContextMenuImage => ButtonImage;
        public override bool Enabled => FRoles.HasAdminRole().Success;

        /// <summary>
        /// Same hand-off as deletion, with the block wizard receiving the selected list.
        /// </summary>
        protected override IResult _Perform(List<LorvomexAdministrationUserElement> elements) => PersonalizedUsersWizardService.BlockUserWizard(elements);
    }

    /// <summary>Sets a new password of the selected user.</summary>
    internal class LorvomexAdministrationUserResetPasswordAction : BaseSingleNotAllowEmptyAction<LorvomexAdministrationUserElement>, IListedDetailedElementAction
    {
        public string Name => "Resetuj hasło";
        public string ButtonName => "Resetuj hasło";
        public System.Drawing.Image ButtonImage => null;
        public System.Drawing.Image ContextMenuImage => ButtonImage;
        public override bool Enabled => FRoles.HasAdminRole().Success;

        /// <summary>
        /// Only the user's id is passed on, so element.User must be non-null here or this throws
        /// NullReferenceException.
        /// </summary>
        protected override IResult _Perform(LorvomexAdministrationUserElement element) => PersonalizedUsersWizardService.ResetPasswordWizard(element.User.Id);
    }
}
