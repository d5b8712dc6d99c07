/*
 * Fills a data model from declaration field values, guided by a set of special field definitions.
 */
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces
{
    public interface IDeclarationsFillOutService
    {
        /// <summary>
        /// Returns nothing, so the results land in the data model that is passed in.
        /// </summary>
        void FillOut(IReadOnlyCollection<SpecialFieldDefinition> specialFieldsDefinitionList, object dataModel, IEnumerable<DeclarationFieldValueDTO> fields);
    }
}
