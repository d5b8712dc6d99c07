/*
 * Reads a declaration's data fields and the values of those fields, both looked up by the
 * declaration id.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDeclarationDataRepository
    {
        IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(int declarationId);
        IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId);
    }
}
