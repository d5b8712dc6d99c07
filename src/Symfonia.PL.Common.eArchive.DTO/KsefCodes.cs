namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The form of payment by its KSeF code (Item1..Item7: cash, card, voucher, cheque, credit, transfer,
    /// mobile); a payment form's stored KSeF type is this number.</summary>
    public enum FormaPlatnosci
    {
        Item1 = 1, Item2 = 2, Item3 = 3, Item4 = 4, Item5 = 5, Item6 = 6, Item7 = 7
    }

    /// <summary>The procedure markings of an invoice row that KSeF takes; the services keep the first of a document's
    /// JPK_V7 markings that is one of them, by name.</summary>
    public enum OznaczenieProcedury
    {
        WSTO_EE, IED, TT_D, I_42, I_63, B_SPV, B_SPV_DOSTAWA, B_MPV_PROWIZJA
    }
}
