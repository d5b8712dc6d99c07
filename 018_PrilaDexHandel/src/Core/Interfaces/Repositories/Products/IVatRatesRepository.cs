/*
 * Declares VAT rate lookups by id, sub type, an id array or a date, plus dedicated getters, saving
 * and deleting.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IVatRatesRepository
    {
        VatRate GetById(int id);
        VatRate GetNP();
        VatRate GetRR();
        /// <summary>
        /// date is optional and defaults to null, as it does in the dated GetAll.
        /// </summary>
        VatRate GetDefault(DateTime? date = null);
        VatRate GetBySubTyp(short subType);
        List<VatRate> GetAll(DateTime? date = null);
        List<VatRate> GetAll(int[] vatRateIds);
        void Save(VatRate vatRate);
        void Delete(int id);
    }
}
