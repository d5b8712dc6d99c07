/*
 * Its implementation, DocumentDefinitionRepository, returns null when no definition matches. The
 * active simple definitions come sorted by shortcut, and the user's shortcuts are distinct.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDocumentDefinitionRepository
    {
        DocumentDefinitionDTO ReadDocumentDefinition(short yearId, string shortcut, DocumentPattern pattern);
        IEnumerable<DocumentDefinitionDTO> ReadActiveSimpleDocumentDefinitions(short yearId);
        IEnumerable<string> ReadDocumentDefinitionsForUser(int userId);
    }
}
