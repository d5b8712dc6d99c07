/*
 * Prepare builds EDP entries from accounting record ids, a category and a declaration field.
 * Validate checks such entries against a declaration field. Create stores a list of entries.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IEDPEntriesFromAccountingRecordsService
    {
        void CreateEDPEntries(List<EDPEntryDTO> exceptionDTOList);
        List<EDPEntryDTO> PrepareEDPEntriesBasedOnAccountingRecords(List<int> accountingRecordsId, int categoryId, int declarationField);
        EDPDeclarationValidationResult ValidateEDPEntries(List<EDPEntryDTO> eDPEntryDTOs, int declarationField);
    }
}
