namespace PrilaDex.Common.Styles.Generic.Services
{
    public interface ISageMessageBoxService
    {
    }
}
