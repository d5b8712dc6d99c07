// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum VatRateType
    {
        NP,
        ZERO,
        Exempt,
        P_NP_Zero,
        P_NP_Diff,
        BrakWybranegoPkwiu,
        MixedTaxCategory,
        SpecialTreatment,
        Exempted,
        BrakStawki,
        StawkaDowolna,
        /// <summary>The V1 e-invoice service's name of the rate not subject to VAT.</summary>
        NoSubjectOfVat = NP
    }
}
