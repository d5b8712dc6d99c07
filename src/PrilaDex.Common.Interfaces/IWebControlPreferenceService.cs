namespace PrilaDex.Common.Interfaces
{
    public interface IWebControlPreferenceService
    {
    }
}
