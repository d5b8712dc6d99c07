namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>Gives the values of the work parameters to the forms (each module implements it).</summary>
    public interface IWorkParametersService
    {
    }
}
