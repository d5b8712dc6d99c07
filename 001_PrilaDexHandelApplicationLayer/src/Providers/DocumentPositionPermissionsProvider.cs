/*
 * Exposes four yes/no permissions for document positions, each set by asking the permissions
 * manager to verify one access-key string. The constructor stores both services and computes the
 * flags at once, so they hold values right after construction. They change only when
 * RefreshPermissions is called again.
 */
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    public class DocumentPositionPermissionsProvider : IDocumentPositionPermissionsProvider
    {
        private readonly Users.Interfaces.Services.IPermissionsManager permissionManager;
        private readonly Users.Interfaces.Services.ILoginService loginService;

        public DocumentPositionPermissionsProvider(Users.Interfaces.Services.IPermissionsManager permissionManager, 
                                                   Users.Interfaces.Services.ILoginService loginService)
        {
            this.permissionManager = permissionManager;
            this.loginService = loginService;

            // Runs last because RefreshPermissions reads permissionManager, which must already be
            // assigned.
            RefreshPermissions();
        }

        public bool CanNegotiatePricesAndDiscounts { get; private set; }
        public bool CanNegotiatePricesForSelectedProducts { get; private set; }
        public bool CanNegotiatePricesForSelectedContractors { get; private set; }
        public bool CanOpenProductsCardIndex { get; private set; }

        /// <summary>
        /// Overwrites every flag on each call. Each flag stores the boolean result of
        /// SafeVerifyAccess for one string that lists a key per product.
        /// </summary>
        public void RefreshPermissions()
        {
            var user = this.loginService.CurrentUser;

            CanNegotiatePricesAndDiscounts = this.permissionManager.SafeVerifyAccess("{'Lorvomex':'2110','LorvomexERP':'HMF2110'}");
            CanNegotiatePricesForSelectedProducts = this.permissionManager.SafeVerifyAccess("{'Lorvomex':'2112','LorvomexERP':'HMF2112'}");
            CanNegotiatePricesForSelectedContractors = this.permissionManager.SafeVerifyAccess("{'Lorvomex':'2111','LorvomexERP':'HMF2111'}");
            CanOpenProductsCardIndex = this.permissionManager.SafeVerifyAccess("{'Lorvomex':'2306','LorvomexERP':'HMF2306'}");
        }
    }
}
