/*
 * Answers permission checks for the logged-on user and remembers each answer in a memory cache.
 * Entries expire after 15 minutes without use, and the whole cache is disposed and discarded when
 * the user logs off.
 */
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Runtime.Caching;
using System.Windows;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class PermissionsCacheManager : IPermissionsCacheManager
    {
        private readonly ILoginService loginService;
        private readonly IPermissionsManager permissionsManager;

        private MemoryCache permisionsCache = null;
        private CacheItemPolicy cachePolicy = new CacheItemPolicy();

        public PermissionsCacheManager(ILoginService loginService, IPermissionsManager permissionsManager)
        {
            this.loginService = loginService;
            this.permissionsManager = permissionsManager;

            // Sliding expiration keeps an entry alive for as long as it is read again within 15
            // minutes of its last use.
            cachePolicy.SlidingExpiration = TimeSpan.FromMinutes(15);

            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            permisionsCache?.Dispose();
            permisionsCache = null;
        }

        /// <summary>
        /// Returns false when nobody is logged on, and also when any step throws, because
        /// exceptions are swallowed. A cache hit returns the stored boolean. A miss asks
        /// SafeVerifyAccess and stores the answer, so only the first call within the window reaches
        /// the manager.
        /// </summary>
        public bool VerifyAccess(string permission)
        {
            try
            {
                if (loginService.IsUserLoggedOn())
                {
                    if (permisionsCache == null)
                    {
                        permisionsCache = new MemoryCache("HandelCoreModule.PermisionsCache");
                    }

                    var access = permisionsCache.Get(permission);
                    if (access != null)
                    {
                        return (bool)access;
                    }

                    var allowed = permissionsManager.SafeVerifyAccess(permission);
                    permisionsCache.Add(permission, allowed, cachePolicy);

                    return allowed;
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
