namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>Result of checking one non-tax account row.</summary>
    public enum AccountValidationFlag
    {
        None = 0,
        EmptyName,
        NameDuplication,
        ExistSubaccounts,
        HasParent,
        KindNull,
        IsntProfitLossAccount,
        AmountKindError
    }
}
