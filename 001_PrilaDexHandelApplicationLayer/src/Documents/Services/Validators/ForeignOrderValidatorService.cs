/*
 * Validates foreign order documents. It first runs the shared sale-document checks of the base
 * class, then adds order-specific checks: the issue date against the deadline, position gross
 * values against advance invoices, and the cash limit. It overrides two base hooks. The deadline
 * rule reports a required realisation deadline on the PaymentDeadline field. The later-issue-date
 * lookup is answered by the foreign-order repository. Every finding is attached to a document
 * field as an error or a warning; nothing is thrown, so checks keep running after one fails.
 */
using AutoMapper;
using Symfonia.Global.Types;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Handel.ApplicationLayer.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public class ForeignOrderValidatorService : SaleBaseValidatorService, IForeignOrderValidatorService
    {
        /// <summary>
        /// Used only to answer the base class's query about documents with a later issue date.
        /// </summary>
        protected readonly IForeignOrderRepository _foreignOrderRepository;

        public ForeignOrderValidatorService(IDocumentTypeRepository documentTypeRepository, IDocumentAllocator documentAllocator, ILpService lpService,
            IQuantityCalculationService quantityCalculationService, IProductRepository productRepository, ICashRegistryRepository cashRegistryRepository,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService, IWorkParametersRepository workParametersRepository, IVatRatesRepository vatRatesRepository,
            IHMeArchiveDictionaryMapper mapper, ITradeDictionaryElementsService tradeDictionaryElementsService, ISplitPaymentService splitPaymentService,
            IForeignOrderRepository foreignOrderRepository)
            : base(documentTypeRepository, documentAllocator, lpService, quantityCalculationService, productRepository, cashRegistryRepository,
                   saleBaseDocumentBusinessService, workParametersRepository, vatRatesRepository, mapper, tradeDictionaryElementsService, splitPaymentService)
        {
            _foreignOrderRepository = foreignOrderRepository;
        }

        public void Validate(ForeignOrderDocument doc)
        {
            // Base checks run first, then the order-specific ones; their messages build up on the
            // same document.
            base.Validate(doc);
            CheckDeadline(doc);
            CheckPositionGrossValues(doc);
            CheckCashLimit(doc);
        }

        protected override void PaymentDeadlineIsRequired(SaleBaseDocument doc)
        {
            // PaymentDeadline doubles as the order's realisation deadline, so the message names it
            // that way.
            if (!doc.PaymentDeadline.Value.HasValue)
                doc.PaymentDeadline.AddError("Termin realizacji jest wymagany.");
        }

        private void CheckDeadline(ForeignOrderDocument doc)
        {
            // The lifted comparison of nullable dates is false when either date is missing, so a
            // missing deadline gives no warning here. An issue date of the 10th with a deadline of
            // the 5th gives the warning.
            if (doc.IssueDate.Value > doc.PaymentDeadline.Value)
                doc.IssueDate.AddWarning("Data wystawienia dokumentu jest późniejsza od terminu realizacji zamówienia.");
        }

        /// <summary>
        /// Sprawdza, czy wartość brutto w pozycji jest mniejsza niż wartość zaliczkowa. Jeżeli tak, wyświetla błąd.
        /// </summary>
        private void CheckPositionGrossValues(ForeignOrderDocument doc)
        {
            // Only issued documents are checked, since the advance amounts are compared against
            // issued positions.
            if (doc.IsIssued.Value)
            {
                // Only the gross-value properties are loaded. A position with ValueGross 80 and
                // AdvanceInvoiceValueGross 100 is flagged. A position with no advance value, or
                // with a null ValueGross, fails the comparison and is skipped. The error goes on
                // the full position row from GetXSourceRow so that it lands on the editable field.
                doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLightPropertyHelper.ValueGrossProperties)
                    .Where(p => p.ValueGross < p.AdvanceInvoiceValueGross && p.AdvanceInvoiceValueGross.HasValue)
                    .ToList()
                    .ForEach(pos =>
                    {
                        ((ForeignOrderPosition)pos.GetXSourceRow<ForeignOrderPosition>()).ValueGross.AddError("Nie można zmniejszyć kwoty w pozycji poniżej wartości zaliczkowanej. Proszę najpierw skorygować zaliczkę.");
                    });
            }
        }

        protected override bool ExistsDocumentWithLaterIssueDate(BaseDocument doc)
        {
            // A missing issue date becomes DateTime.MinValue before the repository is asked.
            return _foreignOrderRepository.ExistsDocumentWithLaterIssueDate(doc.IssueDate.Value.GetValueOrDefault(), doc.DocumentNumerationShortcut.Value);
        }
    }
}
