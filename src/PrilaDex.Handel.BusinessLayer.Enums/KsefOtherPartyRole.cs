// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum KsefOtherPartyRole
    {
        Recipient,
        AdditionalBuyer,
        Receiver,
        JST,
        GV,
        Other,
        OriginalEntity,
        Employee,
        InvoicingAndPayer,
        PayByAffiliate,
        InvoicingThirdParty,
        Factoring,
        SaleAggregator,
        ProductOwner,
        ServiceProvider,
        SeparateInvoiceEntity,
        InvoiceIssuerFirstLayer,
        OtherParty,
        Factor,
        InvoiceIssuer,
        Payer,
        LocalGovernmentIssuer,
        LocalGovernmentReceiver,
        VatGroupMemberIssuer,
        VatGroupMemberReceiver,
        InvoiceReceiver,
        JstAnotherEntity,
        GroupMemberEntity,
        BenefitAmountShare,
        VatGroupMemberRecipient,
        JstRecipient
    }
}
