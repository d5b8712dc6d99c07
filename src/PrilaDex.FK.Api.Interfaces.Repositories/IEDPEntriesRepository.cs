using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>Stored EDP (tax-difference) entries.</summary>
    public interface IEDPEntriesRepository
    {
        EDPEntryDTO Get(int edpEntryId);
        /// <summary>Saves a new entry and sets its Id.</summary>
        void Create(EDPEntryDTO dto);
        void Create(List<EDPEntryDTO> dtos);
        void Update(EDPEntryDTO dto);
        /// <summary>Entries of the category whose period date lies between the two dates (inclusive).</summary>
        IEnumerable<EDPEntryForDeclaration> ReadEDPEntriesForCategoryInPeriod(EDPCategory category, DateTime dateFrom, DateTime dateTo);
    }
}
