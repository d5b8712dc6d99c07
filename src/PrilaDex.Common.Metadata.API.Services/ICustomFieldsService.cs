using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Gives the custom fields of a form by the CustomFieldsDefinitionId that its data metadata names
    /// (trade's copying of custom field values between documents is PrilaDex.Handel.Interfaces.Metadata.Repositories.ICustomFieldsService).
    /// </summary>
    public interface ICustomFieldsService
    {
        List<CustomFieldDefinition> GetCustomFieldsDefinitions(string customFieldsDefinitionId);
    }
}
