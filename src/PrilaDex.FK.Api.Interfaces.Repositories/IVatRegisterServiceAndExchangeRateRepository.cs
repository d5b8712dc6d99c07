/*
 * Reads the VAT register services and exchange rates of a document, and creates them one entry at
 * a time.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    public interface IVatRegisterServiceAndExchangeRateRepository
    {
        IList<VatRegisterServiceAndExchangeRateDTO> ReadVatRegisterServicesAndExchangeRates(DocumentDTO document);
        void CreateVatRegisterServiceAndExchangeRate(VatRegisterServiceAndExchangeRateDTO vatRegisterServiceAndExchangeRate);
    }
}
