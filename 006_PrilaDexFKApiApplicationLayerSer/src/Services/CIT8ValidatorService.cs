/*
 * Checks the WZ summary amounts stored on a declaration against totals recomputed from EDP entries
 * of the declaration's financial year, and reports each disagreement as a bit in an integer mask.
 * ValidateCITWZSums loads the declaration and its field values, finds the year's period borders
 * from the declaration period, reads four EDP categories in that range, derives four expected sums
 * and compares each with one declaration field after rounding to two decimals. The class holds
 * only its injected repositories, so each call reads fresh data and nothing is shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.JPK.ApplicationLayer.Interface;
using JPKDomainObjects = PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class CIT8ValidatorService:ICIT8ValidatorService    
    {

        private readonly IDeclarationRepository declarationRepository;
        private readonly IDeclarationDataRepository declarationDataRepository;
        private readonly IEDPEntriesRepository eDPEntriesRepository;
        private readonly IPeriodRepository periodRepository;

        public CIT8ValidatorService (IDeclarationRepository declarationRepository, IDeclarationDataRepository declarationDataRepository,
            IEDPEntriesRepository eDPEntriesRepository, IPeriodRepository periodRepository)
        {
            this.declarationRepository = declarationRepository;
            this.declarationDataRepository = declarationDataRepository;
            this.eDPEntriesRepository = eDPEntriesRepository;
            this.periodRepository = periodRepository;
        }

        /// <summary>
        /// Returns 0 when all four pairs match, otherwise the OR of the CITWZSections flags for the
        /// pairs that differ, so a caller can test each flag on its own.
        /// </summary>
        public int ValidateCITWZSums(int declarationID)
        {
            var declaration = declarationRepository.GetDeclaration(declarationID);
            IEnumerable<DeclarationDataFieldDTO> declarationsValues = declarationDataRepository.ReadDeclarationFields(declarationID);

            // Field numbers per declaration template, in the order: first compared field, second
            // compared field, then the two fields checked against the settled-after-year sums; a
            // template other than "2" or "3" makes the lookups below throw KeyNotFoundException.
            Dictionary<string, int[]> WZSummaryFields = new Dictionary<string, int[]>
            {
                { "2",new int[]{1140,1210,1300,1390 } },
                { "3",new int[]{1140,1210,1280,1350 } },
            };


            // A field absent from the declaration, or one with a null amount, counts as 0, so it
            // matches only an expected sum that is also 0.
            var e1E2FieldValue = declarationsValues.FirstOrDefault(x => x.FieldNumber == WZSummaryFields[declaration.Template][0])?.AmountValue ?? 0;
            var fgHij1FieldValue = declarationsValues.FirstOrDefault(x => x.FieldNumber == WZSummaryFields[declaration.Template][1])?.AmountValue ?? 0;
            var cFieldValue = declarationsValues.FirstOrDefault(x => x.FieldNumber == WZSummaryFields[declaration.Template][2])?.AmountValue ?? 0;
            var zFieldValue = declarationsValues.FirstOrDefault(x => x.FieldNumber == WZSummaryFields[declaration.Template][3])?.AmountValue ?? 0;

            // The whole financial year containing the declaration period is scanned, not just that
            // period; Item1 and Item2 are passed as the range start and end.
            var financialYear = periodRepository.ReadFinancialYearByDate(declaration.Period);
            var dates = periodRepository.ReadPeriodsBordersForYear(financialYear.Id);

            IEnumerable<EDPEntryForDeclaration> BSectionEDPList = eDPEntriesRepository.ReadEDPEntriesForCategoryInPeriod(EDPCategory.Section_B, dates.Item1, dates.Item2);
            IEnumerable<EDPEntryForDeclaration> CSectionEDPList = eDPEntriesRepository.ReadEDPEntriesForCategoryInPeriod(EDPCategory.Section_C, dates.Item1, dates.Item2);

            IEnumerable<EDPEntryForDeclaration> section_E1_E2EDPList = eDPEntriesRepository.ReadEDPEntriesForCategoryInPeriod(EDPCategory.Section_E1_E2, dates.Item1, dates.Item2);
            IEnumerable<EDPEntryForDeclaration> section_FG_HIJ1EDPList = eDPEntriesRepository.ReadEDPEntriesForCategoryInPeriod(EDPCategory.Section_FG_HIJ1, dates.Item1, dates.Item2);

            // Only entries flagged SettledAfterAccYear == 1 count toward the two sums compared
            // with the third and fourth fields.
            var WZSection_E1_E2 = section_E1_E2EDPList.Where(y => y.SettledAfterAccYear == 1).Sum(x => x.Amount);
            var WZSection_FG_HIJ1 = section_FG_HIJ1EDPList.Where(y => y.SettledAfterAccYear == 1).Sum(x => x.Amount);
            // Sums the E1/E2 entries whose document (DocumentID plus DocumentYearID) also appears
            // in section B; each E1/E2 entry is counted once however many B entries match.
            // Example: B totals 500 and one matching E1/E2 entry is 120, so the expected first
            // field is 380.
            var WZSection_HIJ1InSection_E1_E2 =
                section_E1_E2EDPList.Where(d => BSectionEDPList.Any(b => b.DocumentID == d.DocumentID && b.DocumentYearID == d.DocumentYearID)).Sum(x => x.Amount);
            var WZSummaryOfSection_E1_E2 = BSectionEDPList.Sum(x => x.Amount) - WZSection_HIJ1InSection_E1_E2;
            // Same subtraction for section C against the FG/HIJ1 entries, giving the expected
            // value of the second field.
            var WZSection_HIJ1InSection_FG_HIJ1 = section_FG_HIJ1EDPList.Where(e => CSectionEDPList.Any(c => c.DocumentID == e.DocumentID && c.DocumentYearID == e.DocumentYearID)).Sum(x => x.Amount);
            var WZSectionSectionSection_FG_HIJ1 = CSectionEDPList.Sum(x => x.Amount) - WZSection_HIJ1InSection_FG_HIJ1;

            int resultMask = (int)CITWZSections.None;
            // Both sides are rounded to two decimals before comparing, so 100.004 and 100.00 count
            // as equal; Math.Round sends midpoints to the even digit by default.
            if (Math.Round(e1E2FieldValue, 2) != Math.Round(WZSummaryOfSection_E1_E2, 2))
                resultMask |= (int)CITWZSections.Section_E1_E2;
            if (Math.Round(fgHij1FieldValue, 2) != Math.Round(WZSectionSectionSection_FG_HIJ1, 2))
                resultMask |= (int)CITWZSections.Section_FG_HIJ1;
            if (Math.Round(cFieldValue, 2) != Math.Round(WZSection_E1_E2, 2))
                resultMask |= (int)CITWZSections.Section_C_and_E1_E2_old;
            if (Math.Round(zFieldValue, 2) != Math.Round(WZSection_FG_HIJ1, 2))
                resultMask |= (int)CITWZSections.Section_Z_and_FG_HIJ1_old;


            return resultMask;
        }
    }
}
