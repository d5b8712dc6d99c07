using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Serwis podzielnej płatności
    /// </summary>
    public class SplitPaymentService : ISplitPaymentService
    {
        private readonly IContractorsRepository contractorsRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IProductRepository productRepository;

        // Terminy wejścia w życie systemu podzielnej płatności
        private static readonly DateTime splitPaymentBeginning = new DateTime(2019, 11, 1);

        /// <summary>
        /// Konstruktor serwisu
        /// </summary>
        /// <param name="contractorsRepository">Interfejs repozytorium kontrachentów</param>
        /// <param name="workParametersRepository">Parametry pracy programu</param>
        public SplitPaymentService(IContractorsRepository contractorsRepository, IWorkParametersRepository workParametersRepository, IProductRepository productRepository)
        {
            this.contractorsRepository = contractorsRepository;
            this.workParametersRepository = workParametersRepository;
            this.productRepository = productRepository;
        }

        /// <summary>
        /// Metoda decydująca czy dokument wymaga ustawienia podzielnej płatności
        /// </summary>
        /// <param name="doc">Dokument handlowy</param>
        /// <returns>Informacja czy dokument wymaga podzielonej płatności</returns>
        public bool ShouldBeSplitPayment(TradeBaseDocument doc)
        {
            // Sprawdzamy czy dokument spełnia wymagania, aby dokument mógł mieć ustawioną podzielną płatność
            if (doc.BaseType.Value == (int)PrilaDex.Handel.BusinessLayer.Enums.DocumentTypeEnum.PrzychodWnpWg7
                || doc.IssueDate.Value < splitPaymentBeginning
                || doc.DocumentPositions.Count == 0)
            {
                return false;
            }

            // Sprawdzamy czy kontrahent spełnia wymagania, aby dokument mógł mieć ustawioną podzielną płatność
            var contractor = contractorsRepository.GetContractor(doc.ContractorId.Value.GetValueOrDefault());
            if (contractor == null)
            {
                return false;
            }

            // All three must hold: gross PLN value strictly above the configured cash limit, a
            // contractor that is not a natural person, and at least one product flagged for split
            // payment.
            var shouldBeSplitPayment = doc.ValueGrossPLN.Value > GetDocumentCashLimit()
                                       && contractor.PersonKind != ContractorPersonKind.Person
                                       && AnyPositionHasSplitPaymet(doc);

            return shouldBeSplitPayment;
        }

        private decimal GetDocumentCashLimit()
        {
            var cashLimit = this.workParametersRepository.CashLimitValue();
            return cashLimit;
        }

        private bool AnyPositionHasSplitPaymet(BaseDocument doc)
        {
            var productIds = doc.DocumentPositions.GetItems<int>(nameof(BasePosition.ProductId));
            var products = productRepository.GetProducts(productIds);
            // A null product list counts as having no flagged product.
            return products?.Any(x => x.SplitPayment) ?? false;
        }
    }
}
