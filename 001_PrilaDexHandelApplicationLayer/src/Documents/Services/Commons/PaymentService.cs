/*
 * Fills a trade document's payment registry and client payment form from the selected contractor's
 * settings. Purchase documents are left alone unless the work parameters require purchases to
 * follow sale requirements. The registry id is passed through department validation first. The
 * payment form comes from the contractor, or otherwise from the cash registry that matches the
 * contractor's registry.
 */
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using System.Linq;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PaymentService : IPaymentService
    {
        private readonly IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService;
        private readonly IPaymentFormRepository paymentFormRepository;
        private readonly ICashRegistryRepository cashRegistryRepository;
        private readonly IWorkParametersRepository workParametersRepository;

        public PaymentService(
            IPaymentRegistryValidationServiceWithGUI paymentRegistryValidationService,
            IPaymentFormRepository paymentFormRepository,
            ICashRegistryRepository cashRegistryRepository,
            IWorkParametersRepository workParametersRepository)
        {
            this.paymentRegistryValidationService = paymentRegistryValidationService;
            this.paymentFormRepository = paymentFormRepository;
            this.cashRegistryRepository = cashRegistryRepository;
            this.workParametersRepository = workParametersRepository;
        }

        public void SetPayment(TradeBaseDocument doc, Contractor contractor)
        {
            // The method returns before anything is written, so such purchase documents keep their
            // current payment values.
            if (doc is PurchaseDocument && !workParametersRepository.TheSamePurchaseAsSaleRequirements())
            {
                return;
            }
            if (contractor != null)
            {
                // A null contractor, or a registry id that is null or 0, leaves the document
                // untouched, including its payment form.
                if (contractor.PayRegistryId.GetValueOrDefault(0) != 0)
                {
                    // The contractor's registry is checked against the document's department
                    // together with the message text, and the returned id is assigned as it comes
                    // back.
                    doc.PayRegistryId.Value = paymentRegistryValidationService.DepartmentValidatedPaymentRegistryId(
                        contractor.PayRegistryId.Value, doc.DepartmentId.Value,
                        "Brak uprawnień do rejestru płatności zdefiniowanego w warunkach sprzedaży wybranego kontrahenta lub rejestr jest nieaktywny.");

                    // A contractor with no payment form is looked up with id 0.
                    var paymentForm = paymentFormRepository.GetById(contractor.PaymentFormId.GetValueOrDefault());
                    if (paymentForm == null)
                    {
                        // As a fallback, all cash registries are scanned for the one whose id
                        // equals the contractor's registry id, and that registry's payment form is
                        // used.
                        var paymentRegister = cashRegistryRepository
                            .GetAll()
                            .FirstOrDefault(x => x.Id == contractor.PayRegistryId.GetValueOrDefault() && contractor.PayRegistryId.HasValue);
                        // When no registry matches, the lookup uses id 0.
                        paymentForm = paymentFormRepository.GetById(paymentRegister?.IdPaymentForm ?? 0);
                    }

                    // If neither lookup finds a form, PaymentFormClientId keeps its previous
                    // value. A null Klient becomes 0.
                    if (paymentForm != null)
                        doc.PaymentFormClientId.Value = paymentForm.Klient.GetValueOrDefault();
                }
            }
        }
    }
}
