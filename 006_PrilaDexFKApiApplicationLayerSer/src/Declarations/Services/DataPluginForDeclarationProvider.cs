using System;

using PrilaDex.Common.Metadata.API.Services;

using PrilaDex.FK.Api.ApplicationLayer.Server;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    /// <summary>
    /// Dostawca wtyczek danych dla wskazanej e-deklaracji.
    /// </summary>
    public class DataPluginForDeclarationProvider : IDataPluginForDeclarationProvider
    {
        private readonly IServiceFactory serviceFactory;

        public DataPluginForDeclarationProvider(IServiceFactory serviceFactory)
        {
            this.serviceFactory = serviceFactory;
        }

        /// <summary>
        /// Udostępnia wtyczkę danych dla wskazanej deklaracji.
        /// </summary>
        /// <param name="declarationKey">Klucz wtyczki e-deklaracji.</param>
        /// <returns>Wtyczka danych dla wskazanej, identyfikowanej kluczem, e-deklaracji.</returns>
        public IDeclarationDataPlugin GetDataPluginForDeclaration(string declarationKey)
        {
            try
            {
                // Unlike the model provider, this never returns null for a missing key. Any
                // exception from Resolve is rethrown as PluginForEDeclarationException naming the
                // key, with the original kept as the inner exception.
                return this.serviceFactory.Resolve<IDeclarationDataPlugin>(declarationKey);
            }
            catch (Exception exc)
            {
                throw new PluginForEDeclarationException("Brak wtyczki do obsługi generowania e-Deklaracji typu '" + declarationKey + "'.", exc);
            }
        }
    }
}
