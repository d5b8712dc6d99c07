/*
 * Contract with no members, which CheckErrorsUIService implements.
 */
namespace PrilaDex.FK.Api.ViewLayer.Interfaces.Services
{
    public interface ICheckErrorsUIService
    {
    }
}
