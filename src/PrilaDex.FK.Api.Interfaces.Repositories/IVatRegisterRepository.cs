using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IVatRegisterRepository
    {
        IList<VatRegisterDTO> ReadVatRegisters(DocumentDTO document);
        /// <summary>Writes the entry and returns its new id.</summary>
        int CreateVatRegister(VatRegisterDTO vatRegister);
    }
}
