/*
 * Exposes a settable dictionary of additional field values keyed by name.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.AdditionalFields
{
    public interface IAdditionalFieldsDTO
    {
        IDictionary<string, object> AdditionalFieldsValues { get; set; }
    }
}
