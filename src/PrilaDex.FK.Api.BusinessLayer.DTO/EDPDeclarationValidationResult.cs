namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Outcome of checking EDP entries against a declaration field.</summary>
    public enum EDPDeclarationValidationResult
    {
        Success,
        EDPWarn,
        EDPNotApplicable,
        EDPNoDeclaration,
        EDPNoWinterFunctionality
    }
}
