/*
 * Reads document counts grouped by register type between two dates.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IDocumentGroupByRegisterTypeCountRepository
    {
        List<DocumentGroupByRegisterTypeCountDTO> ReadDocumentsTypesCount(DateTime from, DateTime to);
    }
}
