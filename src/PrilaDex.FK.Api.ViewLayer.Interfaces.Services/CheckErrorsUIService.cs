namespace PrilaDex.FK.Api.ViewLayer.Interfaces.Services
{
    /// <summary>The FK services' error-check UI service (the contract has no members).</summary>
    public class CheckErrorsUIService : ICheckErrorsUIService
    {
    }
}
