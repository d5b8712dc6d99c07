/*
 * Checks whether a document can be copied into the financial year that lies a YearIterator offset
 * away from its own year. It chains four injected validation services and one period lookup in a
 * fixed order: the year definition check, the document definition existence check, the
 * active-definition and one-time contractor checks, an error gate, and finally a definition match
 * check whose messages never block the copy. All steps report through the single message list
 * returned via the out parameter.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.BusinessLayer.Services;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
  public class CopyDocumentToAnotherYearValidationService : ICopyDocumentToAnotherYearValidationService
  {
    #region Fields & Properties
    private readonly IPeriodRepository periodRepository;
    private readonly IYearDefinitionValidationService yearDefinitionValidationService;
    private readonly IDocumentDefinitionValidationService documentDefinitionValidationService;
    private readonly IOneTimeContractorValidationService oneTimeContractorValidationService;
    #endregion

    #region Constructors
    public CopyDocumentToAnotherYearValidationService(IPeriodRepository periodRepository, IYearDefinitionValidationService yearDefinitionValidationService, IDocumentDefinitionValidationService documentDefinitionValidationService, IOneTimeContractorValidationService oneTimeContractorValidationService)
    {
      this.periodRepository = periodRepository;
      this.documentDefinitionValidationService = documentDefinitionValidationService;
      this.oneTimeContractorValidationService = oneTimeContractorValidationService;
      this.yearDefinitionValidationService = yearDefinitionValidationService;
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Returns true only when no Error-severity message appears before the final match check. On
    /// false, validationMessages still holds the reasons gathered up to the failing step.
    /// </summary>
    public bool DocumentValidation(DocumentDTO documentyCopy, YearIterator yearIterator, out List<DataFieldMessage> validationMessages)
    {
      if (yearDefinitionValidationService.YearDefinitionExistsValidation(yearIterator, out validationMessages))
      {
        // The target year id is the source year id plus the iterator's integer value. For example,
        // year id 7 with a value of 1 reads year 8. That year's name is passed to every later
        // check.
        FinancialYear financialYear = periodRepository.ReadFinancialYear(documentyCopy.YearId + (int) yearIterator);

        // This out argument replaces the list filled by the year check. From here on, the list
        // holds only this check's messages and whatever is appended below.
        if (documentDefinitionValidationService.CheckDocumentDefinitionExists(documentyCopy, yearIterator, financialYear.Name, out validationMessages))
        {
          validationMessages.AddRange(documentDefinitionValidationService.CheckDocumentDefinitionIsActive(documentyCopy, yearIterator, financialYear.Name));
          validationMessages.AddRange(oneTimeContractorValidationService.OneTimeContractorExsistingValidation(documentyCopy, yearIterator, financialYear.Name));

          // Any Error-severity message from the existence, active or contractor checks ends
          // validation before the match check runs. Messages of other severities let it continue.
          if (validationMessages.Any(x => x.Severity == MessageSeverity.Error))
          {
            return false;
          }

          // Match messages are appended but never inspected, so they reach the caller without
          // affecting the true result.
          validationMessages.AddRange(documentDefinitionValidationService.CheckDocumentsDefinitionsMatch(documentyCopy, yearIterator, financialYear.Name));

          return true;
        }

        return false;
      }

      return false;
    }

    #endregion
  }
}
