/*
 * Answers access questions for the contacts module. Module access requires both an access check
 * and a module-functionality-in-use check. Operation access requires a logged-in user.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using Microsoft.Practices.Unity;

namespace Contacts.Module
{
	public class ModulePermissionManager : Contacts.Interfaces.ApplicationServices.IModulePermissionManager
	{
		private readonly IPermissionsManager _permissionsManager;
		private readonly ILoginService _loginService;
		private readonly IUnityContainer _unityContainer;

		public ModulePermissionManager(IUnityContainer unityContainer, IPermissionsManager permissionsManager, ILoginService loginService)
		{
			_permissionsManager = permissionsManager;
			_loginService = loginService;
			_unityContainer = unityContainer;
		}

		public bool HasModulePermission()
		{
			// Resolved from the container on every call rather than injected, so
			// IFunctionalitiesUseManager must be registered before this runs.
			var functionalitiesUseManager = _unityContainer.Resolve<IFunctionalitiesUseManager>();
			// With &&, a failed access check skips the functionality check.
			return _permissionsManager.VerifyAccess("{'Symfonia':'1000','SymfoniaERP':'366F1C71-45E3-44F4-AD21-3208913D281E'}") && functionalitiesUseManager.IsModuleFunctionalityInUse("CMF", "Main");
		}

		public bool HasOperationPermission(string permissionCode)
		{
			// With no current user this returns false without calling VerifyAccess.
			return _loginService.CurrentUser != null && _permissionsManager.VerifyAccess(_loginService.CurrentUser, permissionCode);
		}
	}
}
