namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>Shows message boxes to the user (errors, warnings).</summary>
    public interface ISageMessageBoxService
    {
        void ShowError(string message);

        void ShowWarning(string message, string caption);
    }
}
