/*
 * Counts documents per register type over the last twelve months and builds a label for the
 * reporting periods those documents actually cover. The repository supplies rows with a register
 * type, a reporting period and a count, which are summed per register type.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class TelemetryStatisticsService : ITelemetryStatisticsService
    {
        private readonly IDocumentGroupByRegisterTypeCountRepository _documentGroupByRegisterTypeCountRepository;

        public TelemetryStatisticsService(IDocumentGroupByRegisterTypeCountRepository documentGroupByRegisterTypeCountRepository)
        {
            _documentGroupByRegisterTypeCountRepository = documentGroupByRegisterTypeCountRepository;
        }

        public DocumentTransactionKindCountDTO GetDocumentsTransactionKindsCountFromLast12MonthsFiltered()
        {
            // The window runs from today's date, with time removed, back exactly twelve months.
            var nowDate = System.DateTime.Now.Date;
            var from = nowDate.AddMonths(-12); 
            var to = nowDate;
            

            // These defaults, zero Sales, zero Purchase and a Period of "---", are returned only
            // when the repository finds no rows.
            var dictionaryGroupByRegisterTypeCount = new Dictionary<RegisterType, int>
            {
                {RegisterType.Sales, 0 },
                {RegisterType.Purchase, 0 }
            };

            var periodDictionary = new Dictionary<string, string>
            {
                {"Period", "---" }
            };

            var documentsInRegisterCountList = _documentGroupByRegisterTypeCountRepository.ReadDocumentsTypesCount(from, to);

            if (documentsInRegisterCountList.Count == 0)
            {
                return new DocumentTransactionKindCountDTO(periodDictionary, dictionaryGroupByRegisterTypeCount);
            }

            var from1 = documentsInRegisterCountList.Min(x => x.ReportingPeriod);
            var to1 = documentsInRegisterCountList.Max(x => x.ReportingPeriod);

            // The grouped sums replace the defaults, so a register type with no rows has no key at
            // all rather than a zero.
            dictionaryGroupByRegisterTypeCount = documentsInRegisterCountList.GroupBy(q => q.RegisterType)
                                                                             .ToDictionary(q => q.Key, q => q.Sum(w => w.Count));

            // The label puts the latest reporting period first and the earliest second, both as
            // month.year.
            periodDictionary = new Dictionary<string, string>
            {
                {"Period", to1.ToString("MM.yyyy") + " - " + from1.ToString("MM.yyyy") }
            };


            return new DocumentTransactionKindCountDTO(periodDictionary, dictionaryGroupByRegisterTypeCount);
        }
    }
}
