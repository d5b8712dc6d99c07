/*
 * Lists contractor kinds as DTOs and gives the default kind id, which is nullable, so callers must
 * handle there being no default.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IContractorKindRepository
    {
        List<ContractorKind> GetAll();

        int? GetDefaultKindId();
    }
}
