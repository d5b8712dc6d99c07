/*
 * Writes a declaration, chosen by key, id and data guid, to an XML file.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IDeclarationSerializerService
    {
        void SerializeDeclarationToXml(string declarationKey, int declarationId, Guid dataGuid, string xmlFilePath);
    }
}
