/*
 * Holds the payment logic shared by trade documents. A subclass supplies the base date, and
 * SetPaymentDeadline sets the deadline to that date plus the Days of the payment form whose Client
 * matches the document's PaymentFormClientId. When the payment registry changes,
 * PayRegistryIdValueChanged copies the new registry's payment form client into the document, or
 * resets it to 0 when the registry type changes. If that leaves PaymentFormClientId changed, it
 * recomputes the deadline. ShouldValidateValueGreaterThanZero combines a work parameter with the
 * position kind to decide whether a value must be positive.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using CommonDictionaries = PrilaDex.Handel.BusinessLayer.Consts.TradeDictionaries;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public abstract class TradeBaseDocumentBusinessService : ITradeBaseDocumentBusinessService
    {
        protected readonly IWorkParametersRepository _workParametersRepository;
        protected readonly ITradeDictionaryElementsService _tradeDictionaryElementsService;
        protected readonly IDocumentTypeRepository _documentTypeRepository;

        public TradeBaseDocumentBusinessService(IWorkParametersRepository workParametersRepository,
            ITradeDictionaryElementsService tradeDictionaryElementsService, IDocumentTypeRepository documentTypeRepository)
        {
            _workParametersRepository = workParametersRepository;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
            _documentTypeRepository = documentTypeRepository;
        }

        public void SetPaymentDeadline(TradeBaseDocument doc)
        {
            // Without a base date the deadline is left as it is.
            var date = GetPaymentBaseDateForPaymentDeadline(doc);
            if (!date.HasValue)
            {
                return;
            }

            int delay = GetPaymentDelay(doc);

            // With no matching payment form the delay is 0, so the deadline equals the base date.
            // With a form whose Days is 14, it falls 14 days after that date.
            doc.PaymentDeadline.Value = date.Value.AddDays(delay);
        }

        public void PayRegistryIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, TradeBaseDocument doc)
        {
            // Only an int new value is handled. Any other type, including null, leaves the
            // document unchanged.
            if (eventParams.NewValue is int newPayRegistryId)
            {
                int? oldPayRegistryId = null;
                if (eventParams.OldValue != null)
                {
                    // The old value becomes an int when it is a non-empty string or any
                    // non-string. For example, "5" gives 5, while "" and null give no old id. A
                    // non-numeric string makes Convert.ToInt32 throw.
                    if ((eventParams.OldValue is string strPayRegistryId && !string.IsNullOrEmpty(strPayRegistryId)) || !(eventParams.OldValue is string))
                    {
                        oldPayRegistryId = Convert.ToInt32(eventParams.OldValue);
                    }
                }
                // A missing old id never equals an int, so a first assignment always counts as a
                // change.
                if (newPayRegistryId != oldPayRegistryId)
                {
                    var newPayRegistry = _tradeDictionaryElementsService.GetElement(CommonDictionaries.PaymentRegistryDictionaryGuid, newPayRegistryId) as TradeDictionaryElement;
                    if (newPayRegistry != null)
                    {
                        // When the new registry names a payment form, that form's Client becomes
                        // the document's payment form client.
                        var newPaymentFormIdInt = newPayRegistry.PaymentFormId;
                        if (newPaymentFormIdInt.HasValue)
                        {
                            var paymentForm = _tradeDictionaryElementsService.GetElement(CommonDictionaries.PaymentFormsDictionaryGuid, newPaymentFormIdInt.Value) as TradeDictionaryElement;
                            if (paymentForm != null)
                            {
                                doc.PaymentFormClientId.Value = paymentForm.Client;
                            }
                        }
                        else if (oldPayRegistryId.HasValue && oldPayRegistryId.Value != 0)
                        {
                            // When the new registry has no payment form and a nonzero old registry
                            // exists, the client is reset to 0, but only if the two registries
                            // differ in RegistryType.
                            var oldPayRegistry = _tradeDictionaryElementsService.GetElement(CommonDictionaries.PaymentRegistryDictionaryGuid, oldPayRegistryId.Value) as TradeDictionaryElement;
                            if (oldPayRegistry != null && oldPayRegistry.RegistryType != newPayRegistry?.RegistryType)
                            {
                                doc.PaymentFormClientId.Value = 0;
                            }
                        }

                        // The deadline is recomputed only when the client field reports a change,
                        // so keeping the same client leaves it untouched.
                        if (doc.PaymentFormClientId.IsChanged)
                        {
                            this.SetPaymentDeadline(doc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the "PaymentForms" element whose "Client" property equals the document's
        /// client id and returns its Days. A null id or no match gives 0. Subclasses may override
        /// it.
        /// </summary>
        protected virtual int GetPaymentDelay(TradeBaseDocument doc)
        {
            int? paymentFormClientId = doc.PaymentFormClientId.Value;
            if (paymentFormClientId != null)
            {
                var paymentForm = _tradeDictionaryElementsService.GetElements("PaymentForms", null).FindElemByPropertyValue("Client", paymentFormClientId.Value) as TradeDictionaryElement;
                if (paymentForm != null)
                {
                    return paymentForm.Days;
                }
            }

            return 0;
        }

        public bool ShouldValidateValueGreaterThanZero(TradeBasePositionLight pos, TradeBaseDocument doc)
        {
            // A position must be positive unless the work parameter allows non-positive prices or
            // values for this document type. If not allowed, it must also be positive unless it is
            // a service or product-less non-set line on a document that allows non-positive
            // service values. Example: a service line, not a set, on such a document gives false.
            return  !_workParametersRepository.IsAvailablePriceOrValueLessThanOrEqualToZero(doc.DocumentTypeShortcut.Value) 
                    && (!((pos.IsService || pos.ProductId == 0) && !pos.IsSet) || !doc.IsNonPositiveValueAllowedForService());
        }

        /// <summary>
        /// Each document kind supplies the date the payment delay counts from. A null result stops
        /// SetPaymentDeadline.
        /// </summary>
        protected abstract DateTime? GetPaymentBaseDateForPaymentDeadline(TradeBaseDocument doc);
    }
}
