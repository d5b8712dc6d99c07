/*
 * Reads all special field definitions for a given declaration type and version as a read-only
 * collection.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface ISpecialFieldsRepository
    {
        IReadOnlyCollection<SpecialFieldDefinition> ReadAllSpecialFields(string declarationType, string declarationVersion);
    }
}
