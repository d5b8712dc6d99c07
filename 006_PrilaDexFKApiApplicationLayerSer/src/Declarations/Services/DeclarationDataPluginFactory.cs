/*
 * Looks up declaration data plugins by key in the service container. It returns null when nothing
 * is registered under that key. IsRegistered is checked before Resolve, so an unknown key never
 * reaches Resolve and raises no exception.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    /// <summary>
    /// Fabryka wtyczek deklaracji.
    /// </summary>
    public class DeclarationDataPluginFactory : IDeclarationDataPluginFactory
    {
        #region Private Fields

        private readonly PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory;
        #endregion

        #region Constructors

        public DeclarationDataPluginFactory(PrilaDex.Common.Metadata.API.Services.IServiceFactory serviceFactory)
        {
            this.serviceFactory = serviceFactory;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// T must be a class so that null can be returned. The registration check uses typeof(T),
        /// so a plugin registered under the key as a different type counts as missing.
        /// </summary>
        public T TryResolve<T>(string declarationKey) where T : class, IDeclarationDataPlugin
        {
            if (this.serviceFactory.IsRegistered(typeof(T), declarationKey))
            {
                return this.serviceFactory.Resolve<T>(declarationKey);
            }
            return null;
        }
        #endregion
    }
}
