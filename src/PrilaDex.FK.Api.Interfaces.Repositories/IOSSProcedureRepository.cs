using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>OSS procedure data: detailed data kept as JSON under a guid, currencies of a quarter, and the
    /// "include data from buffer" setting.</summary>
    public interface IOSSProcedureRepository
    {
        IEnumerable<string> ReadCurrenciesInQuarterlyPeriod(int quarter, int year);
        string CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid);
        string ReadOSSDetailedData(Guid guid);
        void DeleteOSSDetailData(Guid guid);
        bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year);
        void UpdateProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer);
        bool ReadProcedureOSSIncludeDataFromBuffer();
    }
}
