using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PaymentRegistryValidationServiceWithGUI : IPaymentRegistryValidationServiceWithGUI
    {
        private readonly IShowMessage showMessageService;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;

        public PaymentRegistryValidationServiceWithGUI(
            IShowMessage showMessageService,
            ITradeDictionaryElementsService tradeDictionaryElementsService)
        {
            this.showMessageService = showMessageService;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
        }

        /// <summary>
        /// Returns the given id if it belongs to the department, otherwise shows the message and
        /// falls back to the department's default register, or -1 when there is none.
        /// </summary>
        public int DepartmentValidatedPaymentRegistryId(int paymentRegistryId, int departmentId, string message)
        {
            //nie mozemy ustawic pustego rejestru platnosci (element -1 nie istnieje w slowniku wiec nie ma powodu walidowac)
            if (paymentRegistryId <= 0) return paymentRegistryId;
            //rejestr platnosci jest zgodny z departamentem
            if (tradeDictionaryElementsService.GetElement("DepartmentPaymentRegistries", paymentRegistryId, departmentId) != null) return paymentRegistryId;

            // The message is shown before looking up the default, so it appears even when the
            // fallback is -1.
            showMessageService.ShowMessage(message);

            //rejestr platnosci nie nalezy do departamentu,
            //domyslny rejestr platnosci dla tego dokument nie musi byc wssoka w slowniku
            var defaultPaymentRegistry = tradeDictionaryElementsService.GetElement("DepartmentPaymentRegistries", null, departmentId);
            return defaultPaymentRegistry != null ? defaultPaymentRegistry.Id : -1;
        }

        /// <summary>
        /// Unlike the method above there is no fallback: any id that does not belong to the
        /// department becomes -1, and non-positive ids are normalised to -1.
        /// </summary>
        public int ValidatedPaymentRegistryId(int paymentRegistryId, int departmentId, string message)
        {
            //nie mozemy ustawic pustego rejestru platnosci (element -1 nie istnieje w slowniku wiec nie ma powodu walidowac)
            if (paymentRegistryId <= 0) return -1;
            //rejestr platnosci jest zgodny z departamentem
            if (tradeDictionaryElementsService.GetElement("DepartmentPaymentRegistries", paymentRegistryId, departmentId) != null) return paymentRegistryId;

            showMessageService.ShowMessage(message);
            return -1;
        }
    }
}
