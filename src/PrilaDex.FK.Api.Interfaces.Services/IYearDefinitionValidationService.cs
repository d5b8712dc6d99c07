using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>Checks that the target financial year is defined.</summary>
    public interface IYearDefinitionValidationService
    {
        bool YearDefinitionExistsValidation(YearIterator yearIterator, out List<DataFieldMessage> validationMessages);
    }
}
