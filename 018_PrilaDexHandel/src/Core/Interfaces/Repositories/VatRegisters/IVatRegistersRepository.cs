/*
 * Declares read-only access to VAT registers, either by id or as a full list.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters
{
    public interface IVatRegistersRepository
    {
        VatRegister GetById(int id);
        List<VatRegister> GetAll();
    }
}
