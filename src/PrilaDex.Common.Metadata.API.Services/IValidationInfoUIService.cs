namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Shows validation messages in a window (provided by the shell).</summary>
    public interface IValidationInfoUIService
    {
    }
}
