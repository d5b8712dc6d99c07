/*
 * Chooses how a trade document is registered in the VAT book and the date it enters the register.
 * GetRegisterMethod settles four document types outright, then falls back to the work parameters:
 * their numeric value, an optional start date and a day count kept as text define a window outside
 * which a document gets cash basis. CalculateInRegisterDate combines the document's register
 * method and cash settlement with the register's type and the document type's date setting.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.ApplicationLayer.Documents.Helpers;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Обробник методів реєстрації документу до книги
    /// </summary>
    public class RegisterMethodService : IRegisterMethodService
    {
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly IVatRegistersRepository _vatRegistersRepository;

        public RegisterMethodService(
            IWorkParametersRepository workParametersRepository, 
            IDocumentTypeRepository documentTypeRepository, 
            IVatRegistersRepository vatRegistersRepository)
        {
            this.workParametersRepository = workParametersRepository;
            _documentTypeRepository = documentTypeRepository;
            _vatRegistersRepository = vatRegistersRepository;
        }

        public short GetRegisterMethod(TradeBaseDocument document)
        {
            var documentType = (DocumentTypeEnum)document.BaseType.Value;

            switch (documentType)
            {
                // These types get a fixed method before the work parameters are read; any other
                // base type falls through the switch.
                case DocumentTypeEnum.RWKosztPrzychFinansow:
                case DocumentTypeEnum.WarPrzychodFinansowy:
                    return (short)BookRegisterMethodEnum.CashBasis;
                case DocumentTypeEnum.PrzybylyWnpWg7:
                case DocumentTypeEnum.PrzychodWnpWg7:
                    return (short)BookRegisterMethodEnum.AccrualBasis;
            }

            var defaultRegisterMethod = workParametersRepository.RegisterMethodCalculating();
            // Numeric value 1 from the work parameters ("Memoriałowo"), or a currency document that
            // is not an invoice, always gives accrual basis.
            if (defaultRegisterMethod.NumericValue == 1 || document.IsCurrencyDocumentAndNotInvoice())
            {
                return (short)BookRegisterMethodEnum.AccrualBasis;
            }

            // Without a start date in the parameters the window starts at the issue date itself,
            // so only its end can exclude the document.
            DateTime? dtSelect = defaultRegisterMethod.DateValue ?? document.IssueDate.Value;
            int iSelect;
            DateTime dtDateDays;

            // TextValue holds the window length in days; if it is not an integer the window has no
            // end.
            if (!int.TryParse(defaultRegisterMethod.TextValue, out iSelect))
            {
                dtDateDays = DateTime.MaxValue;
            }
            else
            {
                dtDateDays = dtSelect.GetValueOrDefault().AddDays(iSelect);
            }

            // Example: with text "30", an issue date 31 days after the start gives cash basis and
            // one 10 days after it gives the parameter's numeric value; an issue date before the
            // start gives cash basis too.
            if (document.IssueDate.Value < dtSelect || dtDateDays < document.IssueDate.Value)
            {
                return (short)BookRegisterMethodEnum.CashBasis;
            }
            return (short)defaultRegisterMethod.NumericValue;
        }

        public DateTime? CalculateInRegisterDate(SaleDocument document, DateTime? issueDate, DateTime? operationDate, int saleRegister)
        {
            var documentType = _documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);
            var register = _vatRegistersRepository.GetById(saleRegister);
            // Register method 1 takes the operation date or the issue date, as the document type's
            // setting says.
            if (document.RegisterMethod.Value == 1)
            {
                return (documentType.InRegisterDate == DocumentTypeInRegisterDateEnum.ByOperationDate) ? operationDate : issueDate;
            }
            
            if (document.RegisterMethod.Value == 2 && register.Type == 1 && document.CashSettled.Value == 0)
            {
                return null;
            }

            // Example: unsettled, register type 181 and operation date D give D plus 180 days; a
            // missing operation date gives null.
            if (document.RegisterMethod.Value == 2 && register.Type == 181 && document.CashSettled.Value == 0)
            {
                return operationDate?.AddDays(180);
            }

            if (document.RegisterMethod.Value == 2 && (register.Type == 1 || register.Type == 181) && document.CashSettled.Value != 0)
            {
                return document.InRegisterDate.Value;
            }

            // Every other combination, including other register types under method 2, has no
            // in-register date.
            return null;
        }
    }
}
