/*
 * Checks that a financial year is defined at the given step from the current year, and reports an
 * error message when it is not.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>The financial year the step leads to from the current one must be defined.</summary>
    public class YearDefinitionValidationService : IYearDefinitionValidationService
    {
        private readonly IPeriodRepository periodRepository;
        private readonly IDateProvider dateProvider;

        public YearDefinitionValidationService(IPeriodRepository periodRepository, IDateProvider dateProvider)
        {
            this.periodRepository = periodRepository;
            this.dateProvider = dateProvider;
        }

        public bool YearDefinitionExistsValidation(YearIterator yearIterator, out List<DataFieldMessage> validationMessages)
        {
            validationMessages = new List<DataFieldMessage>();
            // The step is added to the current year id from IDateProvider, not to any document's
            // year: with current id 7 and MoveToNextYear, year 8 is read.
            if (periodRepository.ReadFinancialYear(dateProvider.GetCurrentYearId() + (int)yearIterator) != null)
                return true;
            // Any step other than next or previous, StayInCurrentYear included, names the current
            // year in the message.
            string year = yearIterator == YearIterator.MoveToNextYear ? "następnego" : yearIterator == YearIterator.MoveToPreviousYear ? "poprzedniego" : "bieżącego";
            validationMessages.Add(new DataFieldMessage($"Brak definicji {year} roku obrachunkowego.", string.Empty, MessageSeverity.Error));
            return false;
        }
    }
}
