/*
 * Holds one document's extra invoice data as flat, settable properties, with nested rows for
 * batches, settlements, bank accounts, contracts, orders, due dates and transport orders, and
 * publishes the names of its scalar properties through Props.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class KsefAdditionalInfoLight : LightDataRow
    {
        public int Id { get; set; }
        public int DocumentId { get; set; }
        
        public string?TermsOfDelivery { get; set; }

        public bool IsIntermediarySelected { get; set; }
        
        public int DeliveryNamesForKsef { get; set; }

        /// <summary>
        /// LocalProps does not name any of the list-valued properties from here on, so anything
        /// driven by Props sees only the scalar columns.
        /// </summary>
        public List<KsefProductBatchesLight>?Batches { get; set; }
        
        /// <summary>
        /// Charges and Deductions share the KsefSettlementLight row type, so only the property a
        /// row sits in tells the two apart.
        /// </summary>
        public List<KsefSettlementLight>?Charges { get; set; }
        
        public List<KsefSettlementLight>?Deductions { get; set; }

        public List<KsefBankAccountLight>?BankAccounts { get; set; }
        public List<KsefBankAccountLight>? FactorBankAccounts { get; set; }

        public string? ContractualCurrency { get; set; }
        public decimal? ContractualExchangeRate { get; set; }

        /// <summary>
        /// Contracts and Orders both hold KsefContractOrderLight rows, each with a reference date
        /// and number.
        /// </summary>
        public List<KsefContractOrderLight> Contracts { get; set; }
        public List<KsefContractOrderLight> Orders { get; set; }
        
        public int PaymentInfo { get; set; }
        public DateTime? PaymentDate { get; set; }
        public DateTime? PartialPaymentDate { get; set; }
        public decimal? PartialPaymentAmount { get; set; }
        public int PaymentMethod { get; set; }
        public string? OtherPaymentDescription { get; set; }
        public string? DiscountTerms { get; set; }
        public decimal? DiscountAmount { get; set; }
        public List<KsefPaymentDueDateLight>? PaymentDueDates { get; set; }
        
        
        public List<KsefTransportOrderLight>?TransportOrders { get; set; }
        public bool IsOtherTransportSelected { get; set; }
        public bool IsCargoDescriptionOtherSelected { get; set; }
        public bool IsCarrierTaxIdentifierTypeOtherSelected { get; set; }
        public bool IsCarrierTaxIdentifierTypeVatEuSelected { get; set; }
        public bool IsCarrierTaxIdentifierTypeSelected { get; set; }


        

        /// <summary>
        /// Returns the LocalProps array itself rather than a copy, so every caller shares one
        /// instance.
        /// </summary>
        public static string[] Props => LocalProps;

        /// <summary>
        /// Lists the twenty scalar properties in declaration order and leaves out the nine list
        /// properties. Each string must match a property name exactly, so renaming a property
        /// without updating this list makes the two diverge.
        /// </summary>
        protected static readonly string[] LocalProps =
        [
            "Id",
            "DocumentId",
            "TermsOfDelivery",
            "IsIntermediarySelected",
            "DeliveryNamesForKsef",
            "ContractualCurrency",
            "ContractualExchangeRate",
            "PaymentInfo",
            "PaymentDate",
            "PartialPaymentDate",
            "PartialPaymentAmount",
            "PaymentMethod",
            "OtherPaymentDescription",
            "DiscountTerms",
            "DiscountAmount",
            "IsOtherTransportSelected",
            "IsCargoDescriptionOtherSelected",
            "IsCarrierTaxIdentifierTypeOtherSelected",
            "IsCarrierTaxIdentifierTypeVatEuSelected",
            "IsCarrierTaxIdentifierTypeSelected",
        ];
    }
}
