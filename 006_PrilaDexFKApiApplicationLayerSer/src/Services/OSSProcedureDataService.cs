/*
 * Passes quarterly OSS procedure requests through to the period and OSS repositories. Detailed
 * data comes back from the repository as a JSON string and is deserialised into OSSDetailedDataDTO
 * items. A stored result set is identified by a Guid, which is used to read and delete it.
 */
using Newtonsoft.Json;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class OSSProcedureDataService : IOSSProcedureDataService
    {
        private readonly IOSSProcedureRepository ossProcedureRepository;
        private readonly IPeriodRepository periodRepository;

        public OSSProcedureDataService(IPeriodRepository periodRepository,
                                        IOSSProcedureRepository ossProcedureRepository)
        {
            this.periodRepository = periodRepository;
            this.ossProcedureRepository = ossProcedureRepository;
        }

        public IEnumerable<int> GetAllYears()
        {
            return periodRepository.ReadAllCalendarYears();
        }
        public IEnumerable<string> GetCurrenciesInQuarterlyPeriod(int quarter, int year)
        {
            return ossProcedureRepository.ReadCurrenciesInQuarterlyPeriod(quarter, year);
        }
        /// <summary>
        /// The repository computes the data and returns JSON, which the string overload of
        /// GetOSSDetailedData then deserialises.
        /// </summary>
        public IEnumerable<OSSDetailedDataDTO> CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid)
        {
            return GetOSSDetailedData(ossProcedureRepository.CalculateOSSDetailedData(source, quarter, year, currencies, guid));
        }
        /// <summary>
        /// A null or empty string gives a list with one default-constructed item, not an empty
        /// list, so callers always get at least one entry.
        /// </summary>
        public IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject<IEnumerable<OSSDetailedDataDTO>>(json);
            }
            else
            {
                var result = new List<OSSDetailedDataDTO>() { new OSSDetailedDataDTO() };
                return result;
            }
        }
        public IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(Guid guid)
        {
            return GetOSSDetailedData(ossProcedureRepository.ReadOSSDetailedData(guid));
        }

        /// <summary>
        /// The method returns false and calculates nothing if any currency value is exactly 0.0. An
        /// empty dictionary passes. The buffer flag becomes source 1 (include) or 0 (exclude). The
        /// calculated data is discarded here, because the repository call identified by the guid
        /// does the work.
        /// </summary>
        public bool SaveOssDetailedData(int quarter, int year, bool includeDataFromBuffer, Dictionary<string, double> currencies, Guid guid)
        {
            var result = !currencies.Any(c => c.Value.Equals(0.0));

            if (result)
            {
                CalculateOSSDetailedData(includeDataFromBuffer ? (byte)1 : (byte)0, quarter, year, currencies, guid);
            }

            return result;
        }
        public void RemoveOssDetailedData(Guid guid)
        {
            ossProcedureRepository.DeleteOSSDetailData(guid);
        }
        public bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year)
        {
            return ossProcedureRepository.ExistsIncompleteOssProcedureData(source, quarter, year);
        }
        

        public void SaveProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer)
        {
            ossProcedureRepository.UpdateProcedureOSSIncludeDataFromBufferSetting(includeDataFromBuffer);
        }

        public bool GetProcedureOSSIncludeDataFromBuffer()
        {
            return ossProcedureRepository.ReadProcedureOSSIncludeDataFromBuffer();
        }
    }
}
