/*
 * Produces an e-declaration XML file for one record. It checks the arguments, then gets the data
 * plugin and an empty model for the declaration key. The plugin fills the model from the record
 * identifier and data GUID, and the serializer writes the model to the given path. The three
 * injected collaborators are used in that order on every call.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;
using System;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services
{
    public class DeclarationSerializerService : IDeclarationSerializerService
    {
        private readonly IDataPluginForDeclarationProvider dataPluginForDeclarationProvider;
        private readonly IDeclarationSerializer declarationSerializer;
        private readonly IDeclarationModelProvider declarationModelProvider;

        public DeclarationSerializerService(IDeclarationSerializer declarationSerializer,
            IDeclarationModelProvider declarationModelProvider,
            IDataPluginForDeclarationProvider dataPluginForDeclarationProvider)
        {
            this.declarationSerializer = declarationSerializer;
            this.declarationModelProvider = declarationModelProvider;
            this.dataPluginForDeclarationProvider = dataPluginForDeclarationProvider;
        }

        public void SerializeDeclarationToXml(string declarationKey, int declarationId, Guid dataGuid, string xmlFilePath)
        {
            // Only zero is rejected, so negative identifiers pass. Both argument checks run before
            // any plugin or model lookup, so bad input fails early with InvalidArgumentException
            // wrapping the matching standard exception. For example, a path of "   " fails the
            // second check.
            if (declarationId == 0)
            {
                throw new InvalidArgumentException("", new ArgumentOutOfRangeException(nameof(declarationId)));
            }
            if (string.IsNullOrWhiteSpace(xmlFilePath))
            {
                throw new InvalidArgumentException("Pusta ścieżka zapisu e-Deklaracji.", new ArgumentNullException(nameof(xmlFilePath)));
            }
            // The plugin is resolved before the model. With the provider in this document, an
            // unknown key stops here with PluginForEDeclarationException.
            IDeclarationDataPlugin eDeclarationDataPlugin = this.dataPluginForDeclarationProvider.GetDataPluginForDeclaration(declarationKey);
            IDeclarationModel eDeclarationData = this.declarationModelProvider.GetDeclarationModel(declarationKey);

            // Filling must happen before serialization, because a new model carries only its
            // constructor defaults.
            eDeclarationDataPlugin.FillDeclarationModel(eDeclarationData, declarationId, dataGuid);

            this.declarationSerializer.SerializeToFile(eDeclarationData, xmlFilePath);
        }
    }
}
