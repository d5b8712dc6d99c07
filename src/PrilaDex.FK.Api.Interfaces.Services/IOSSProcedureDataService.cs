/*
 * Contract returning the OSS detailed data records found under one guid.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IOSSProcedureDataService
    {
        IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(Guid guid);
    }
}
