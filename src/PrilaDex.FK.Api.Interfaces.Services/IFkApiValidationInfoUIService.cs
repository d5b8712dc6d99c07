/*
 * Shows a list of data-field messages under a given title.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface IFkApiValidationInfoUIService
    {
        void ShowValidationMessages(List<DataFieldMessage> validationMessages, string title);
    }
}
