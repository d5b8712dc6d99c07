/*
 * Supplies contact-person options: a parent menu name, a group name and permission strings, with
 * every permission check delegated to the injected permissions cache manager. The constructor only
 * stores its three dependencies. The module check additionally requires a logged-in user from the
 * login service.
 */
using System;
using PrilaDex.Common.Business.Interfaces.ContactPersons;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Interfaces.Consts
{
    public class HMContactPersonsOptions : IContactPersonsOptions
    {
        /// <summary>
        /// Each permission string is a single-quoted map of two keys to codes, passed to
        /// VerifyAccess unchanged; being const, ModulePermission is compiled into callers.
        /// </summary>
        public const string ModulePermission = "{'Lorvomex':'1000','LorvomexERP':'366F1C71-45E3-44F4-AD21-3208913D281E'}";
        private readonly IPermissionsCacheManager _permissionsManager;
        private readonly ILoginService _loginService;
        private readonly Lazy<ICardIndexFeaturesSwitch> _cardIndexFeaturesSwitch;

        public HMContactPersonsOptions(IPermissionsCacheManager permissionsManager, ILoginService loginService, Lazy<ICardIndexFeaturesSwitch> cardIndexFeaturesSwitch)
        {
            _permissionsManager = permissionsManager;
            _loginService = loginService;
            _cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
        }

        public string ContactPersonMenuItemParentName => "MenuFile";
        public string ContactManagerGroupName => "Kartoteki";
        public string ChangeMarkerPermission => "{'Lorvomex':'2328','LorvomexERP':'HMF2328'}";

        /// <summary>
        /// Keeps no result; each call asks the cache manager again.
        /// </summary>
        public bool CanExecuteGroupOperations() => _permissionsManager.VerifyAccess("{'Lorvomex':'2274','LorvomexERP':'HMF2274'}");

        /// <summary>
        /// With no current user this returns false without calling VerifyAccess, because &amp;&amp;
        /// short-circuits.
        /// </summary>
        public bool HasModulePermission() => _loginService.CurrentUser != null && _permissionsManager.VerifyAccess(ModulePermission);

        public bool HasPermission(string permission) => _permissionsManager.VerifyAccess(permission);
    }
}
