namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Opens the configuration of the attachments.
    /// </summary>
    public interface IAttachmentsConfigUIService
    {
        bool? OpenConfigWindow();
    }
}
