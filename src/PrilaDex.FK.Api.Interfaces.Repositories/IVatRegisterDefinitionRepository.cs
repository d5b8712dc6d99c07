/*
 * Reads every VAT register definition returned by ReadAllNonBlokcingVatRegisterDefinitions.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IVatRegisterDefinitionRepository
    {
        IEnumerable<VatRegisterDefinitionDTO> ReadAllNonBlokcingVatRegisterDefinitions();
    }
}
